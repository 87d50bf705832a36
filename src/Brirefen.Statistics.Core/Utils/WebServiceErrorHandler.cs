/*
 * Runs a web service call and turns its outcome into an HttpRequestResult instead of an exception.
 * On success it logs the start and the elapsed milliseconds and returns a Success result holding
 * the value. Four exception types are each logged as a warning, wrapped in a WebServiceException,
 * passed to metrics tracking, and mapped to an Offline result. Any other exception leaves the
 * method unchanged.
 */
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Domain;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Logging.Contract;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using Brirefen.Statistics.Core.Contract.Required;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Class that is able to handle web service responses.
	/// </summary>
	/// <seealso cref="Brirefen.Statistics.Core.Contract.IWebServiceErrorHandler" />
	public class WebServiceErrorHandler : IWebServiceErrorHandler {
		private readonly ILogger logger;
		/// <summary>
		/// Value is only read inside the catch blocks, so the metrics instance is resolved when the
		/// first failure is tracked, not at construction.
		/// </summary>
		private readonly Lazy<IMetrics> metrics;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceErrorHandler"/> class.
		/// </summary>
		/// <param name="loggerFactory">The logger factory.</param>
		/// <param name="metrics">The metrics.</param>
		/// <exception cref="System.ArgumentNullException">loggerFactory</exception>
		/// <exception cref="System.ArgumentNullException">metrics</exception>
		/// <exception cref="System.ArgumentNullException">loggerFactory</exception>
		public WebServiceErrorHandler(ILoggerFactory loggerFactory, Lazy<IMetrics> metrics) {
			Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
			Guard.ArgumentNotNull(metrics, nameof(metrics));

			this.logger = loggerFactory.CreateLogger(GetType());
			this.metrics = metrics;
		}

		/// <summary>
		/// Handles the web service response asynchronously.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="webServiceCall">The web service call.</param>
		/// <returns></returns>
		public async Task<HttpRequestResult<T>> HandleResponseAsync<T>(Func<Task<T>> webServiceCall) 
			where T : class {
			Guard.ArgumentNotNull(webServiceCall, nameof(webServiceCall));

			// This readable type name is the only detail that tells one caller's log lines and
			// tracked errors from another's.
			var targetTypeName = typeof(T).GetFriendlyName();

			try {
				this.logger.Info($"Web service request for type '{targetTypeName}' started.");
				var stopwatch = new Stopwatch();
				stopwatch.Start();

				// The await sits inside the try, so a synchronous throw from the delegate and a
				// faulted returned task both reach the catch blocks below.
				var result = await webServiceCall().ConfigureAwait(false);

				stopwatch.Stop();
				this.logger.Info($"Web service request for type '{targetTypeName}' finished in {stopwatch.ElapsedMilliseconds}ms.");

				// The stopwatch is only stopped and reported on this path, so failed calls log no
				// duration.
				return new HttpRequestResult<T>(EHttpRequestState.Success, result);
			} catch (HttpRequestException httpRequestException) {
				var message = $"Request exception during '{targetTypeName}' web service request.";
				this.logger.Warning($"{message} {httpRequestException}");

				var exception = new WebServiceException(message, httpRequestException);
				this.metrics.Value.TrackException(exception);

				// Every handled failure gives the same Offline state; the cause is kept only in
				// the log and in the tracked exception.
				return new HttpRequestResult<T>(EHttpRequestState.Offline);
			} catch (HttpOperationException httpOperationException) {
				var message = $"Operation exception during '{targetTypeName}' web service request.";
				this.logger.Warning($"{message} {httpOperationException}");

				var exception = new WebServiceException(message, httpOperationException);
				this.metrics.Value.TrackException(exception);

				return new HttpRequestResult<T>(EHttpRequestState.Offline);
			} catch (SerializationException serializationException) {
				var message = $"Serialization exception during '{targetTypeName}' web service request.";
				this.logger.Warning($"{message} {serializationException}");

				var exception = new WebServiceException(message, serializationException);
				this.metrics.Value.TrackException(exception);

				return new HttpRequestResult<T>(EHttpRequestState.Offline);
			}  catch (TaskCanceledException taskCanceledException) {
				var message = $"Timeout exception during '{targetTypeName}' web service request.";
				this.logger.Warning($"{message} {taskCanceledException}");

				var exception = new WebServiceException(message, taskCanceledException);
				this.metrics.Value.TrackException(exception);

				return new HttpRequestResult<T>(EHttpRequestState.Offline);
			}
		}
	}
}

using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Instance responsible for unpacking zip archive with statistics.json files
	/// </summary>
	/// <seealso cref="Brirefen.Statistics.Core.Contract.IStatisticsZipFileHandler" />
	public class StatisticsZipFileHandler : IStatisticsZipFileHandler {
		private readonly ILogger logger;

		/// <summary>
		/// Constructs StatisticsZipFileHandler instance with provided <paramref name="loggerFactory"/>.
		/// </summary>
		/// <param name="loggerFactory">The logger factory.</param>
		/// <exception cref="System.ArgumentNullException">Occurres when passed paramter <paramref name="loggerFactory"/> is <code>NULL</code></exception>
		public StatisticsZipFileHandler(ILoggerFactory loggerFactory) {
			Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

			this.logger = loggerFactory.CreateLogger(GetType());
		}

		/// <summary>
		/// Extracts the statistics from zip stream asynchronously.
		/// </summary>
		/// <param name="stream">The stream containing zip.</param>
		/// <exception cref="System.ArgumentNullException">stream</exception>
		/// <returns>List of statistics from given zip stream.</returns>
		public async Task<IList<Statistic>> ExtractStatisticsFromZipStreamAsync(Stream stream) {
			Guard.ArgumentNotNull(stream, nameof(stream));

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			// ExtractPackedData reads the whole archive into memory right away. The Select is
			// lazy: one thread-pool task per entry starts only when WhenAll enumerates them.
			var tasks = StreamHelper.ExtractPackedData(stream)
				.Select(_ => Task.Run(() => DeserializeStatistics(_.Key, _.Value)));

			// WhenAll keeps entry order in its result and rethrows if any file fails to
			// deserialize, so one bad file fails the whole extraction. An empty archive gives an
			// empty list.
			var statisticsLists = await Task.WhenAll(tasks).ConfigureAwait(false);

			var statistics = statisticsLists.
				SelectMany(c => c).
				ToList();

			stopwatch.Stop();
			this.logger.Debug($"Extracting of '{statistics.Count}' statistics from zip took {stopwatch.ElapsedMilliseconds}ms.");

			return statistics;
		}

		private IEnumerable<Statistic> DeserializeStatistics(string fileName, byte[] data) {
			this.logger.Debug($"{ "Extracting"} of statistics from zip file '{ fileName}' started.");
			var statistics = JsonHelper.Deserialize<Statistic>(data);
			this.logger.Debug($"{ "Extracting"} of statistics from zip file '{ fileName}' finished.");

			return statistics;
		}
	}
}

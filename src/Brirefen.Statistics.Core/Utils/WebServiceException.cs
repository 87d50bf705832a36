using System;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Represents web service error during communication.
	/// </summary>
	/// <seealso cref="System.Exception" />
	public class WebServiceException : Exception {

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception.</param>
		public WebServiceException(string message, Exception innerException) : base(message, innerException) { }
	}
}

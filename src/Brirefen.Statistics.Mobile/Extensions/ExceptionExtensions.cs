using System;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Provides extensional methods for Exception {<see cref="Exception"/>} to convert it to WrapperException.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Converts an exception to a wrapper exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>Wrapper exception.</returns>
        public static WrapperException ToWrapperException(this Exception exception)
        {
            // exception.ToString() already carries the type, the message, any inner exceptions and
            // the stack trace, so type and message appear twice in the text.
            return new WrapperException($"Type: {exception.GetType()}\n\nMessage: {exception.Message}\n\nStackTrace: {exception}");
        }
    }
}

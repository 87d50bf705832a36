/*
 * Contract for writing messages at debug, info, warning and error levels, and exceptions with an
 * optional message.
 */
using System;

namespace Brirefen.Statistics.Logging.Contract
{
    public interface ILogger
    {
        void Debug(string message);

        void Info(string message);

        void Warning(string message);

        void Error(string message);

        void Exception(Exception exception, string message = null);
    }
}

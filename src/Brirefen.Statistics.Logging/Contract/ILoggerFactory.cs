/*
 * Contract for creating a logger tied to the given type.
 */
using System;

namespace Brirefen.Statistics.Logging.Contract
{
    public interface ILoggerFactory
    {
        ILogger CreateLogger(Type type);
    }
}

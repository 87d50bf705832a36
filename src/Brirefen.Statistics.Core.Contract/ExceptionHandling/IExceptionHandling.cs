using System;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Contract.ExceptionHandling
{
    /// <summary>
    /// Registered in CoreModule as a singleton, so one TracingExceptionHandlingStrategy instance
    /// serves every exception.
    /// </summary>
    public interface IExceptionHandlingStrategy
    {
        /// <summary>Handles an unhandled exception; true when it is dealt with.</summary>
        Task<bool> HandleException(Exception exception);
    }

    public interface IExceptionHandler
    {
        void RegisterForExceptions();
    }
}

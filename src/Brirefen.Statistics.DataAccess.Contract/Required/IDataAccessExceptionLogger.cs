/*
 * Dependency the data access layer requires from its host in order to log exceptions.
 */
using System;

namespace Brirefen.Statistics.DataAccess.Contract.Required
{
    public interface IDataAccessExceptionLogger
    {
        void LogException(Exception exception);
    }
}

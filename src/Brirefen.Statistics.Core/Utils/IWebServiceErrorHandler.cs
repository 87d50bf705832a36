/*
 * Runs a deferred web call and wraps its class-typed result in HttpRequestResult.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Domain;

namespace Brirefen.Statistics.Core.Utils
{
    public interface IWebServiceErrorHandler
    {
        Task<HttpRequestResult<T>> HandleResponseAsync<T>(Func<Task<T>> webServiceCall) where T : class;
    }
}

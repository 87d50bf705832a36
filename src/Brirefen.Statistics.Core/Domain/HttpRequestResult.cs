/*
 * Pairs a request state with an optional reference-type payload, which defaults to null; neither
 * can change after construction.
 */
namespace Brirefen.Statistics.Core.Domain
{
    public class HttpRequestResult<T> where T : class
    {
        public HttpRequestResult(EHttpRequestState state, T payload = null)
        {
            State = state;
            Payload = payload;
        }

        public EHttpRequestState State { get; }

        public T Payload { get; }
    }
}

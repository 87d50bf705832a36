/*
 * Three request outcomes; Undefined comes first, so it is the default value of the enum.
 */
namespace Brirefen.Statistics.Core.Domain
{
    public enum EHttpRequestState
    {
        Undefined,
        Success,
        Offline
    }
}

/*
 * Adds a helper that parses a filter's JSON text Value into the requested type using Json.NET.
 */
using Newtonsoft.Json;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Domain.Extensions
{
    public static class FilterExtensions
    {
        public static T DeserializeValue<T>(this Filter filter)
        {
            return JsonConvert.DeserializeObject<T>(filter.Value);
        }
    }
}

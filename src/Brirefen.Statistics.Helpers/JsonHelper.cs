/*
 * Reads UTF-8 JSON bytes into a list of T with Json.NET's default serializer settings; null data
 * throws ArgumentNullException before any reading.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Helpers
{
    public static class JsonHelper
    {
        // Reads a JSON array of T.
        public static IList<T> Deserialize<T>(byte[] data)
        {
            Guard.ArgumentNotNull(data, nameof(data));
            // The using statement disposes the reader together with its streams.
            using (var reader = new JsonTextReader(new StreamReader(new MemoryStream(data), Encoding.UTF8)))
            {
                return JsonSerializer.CreateDefault().Deserialize<List<T>>(reader);
            }
        }
    }
}

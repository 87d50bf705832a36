using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Brirefen.Statistics.Helpers
{
    public static class JsonHelper
    {
        public static T Deserialize<T>(byte[] data)
        {
            Guard.ArgumentNotNull(data, nameof(data));
            using (var reader = new JsonTextReader(new StreamReader(new MemoryStream(data), Encoding.UTF8)))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(reader);
            }
        }
    }
}

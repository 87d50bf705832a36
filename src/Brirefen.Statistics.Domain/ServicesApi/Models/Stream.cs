/*
 * Describes a stream's state as JSON data: read, seek, timeout and write capability, plus length,
 * position and timeouts. All values are nullable and hold no data bytes.
 */
namespace Brirefen.Statistics.Domain.ServicesApi.Models
{
    using Newtonsoft.Json;

    public class Stream
    {
        /// <summary>
        /// Initializes a new instance of the Stream class.
        /// </summary>
        public Stream() { }

        /// <summary>
        /// Initializes a new instance of the Stream class.
        /// </summary>
        public Stream(bool? canRead = default(bool?), bool? canSeek = default(bool?), bool? canTimeout = default(bool?), bool? canWrite = default(bool?), long? length = default(long?), long? position = default(long?), int? readTimeout = default(int?), int? writeTimeout = default(int?))
        {
            CanRead = canRead;
            CanSeek = canSeek;
            CanTimeout = canTimeout;
            CanWrite = canWrite;
            Length = length;
            Position = position;
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        /// <summary>
        /// The capability flags and Length have private setters, so only the constructor or
        /// Json.NET, through JsonProperty, can set them.
        /// </summary>
        [JsonProperty(PropertyName = "canRead")]
        public bool? CanRead { get; private set; }

        [JsonProperty(PropertyName = "canSeek")]
        public bool? CanSeek { get; private set; }

        [JsonProperty(PropertyName = "canTimeout")]
        public bool? CanTimeout { get; private set; }

        [JsonProperty(PropertyName = "canWrite")]
        public bool? CanWrite { get; private set; }

        [JsonProperty(PropertyName = "length")]
        public long? Length { get; private set; }

        /// <summary>
        /// Position and both timeouts keep public setters, so callers can change them after the
        /// object is created.
        /// </summary>
        [JsonProperty(PropertyName = "position")]
        public long? Position { get; set; }

        [JsonProperty(PropertyName = "readTimeout")]
        public int? ReadTimeout { get; set; }

        [JsonProperty(PropertyName = "writeTimeout")]
        public int? WriteTimeout { get; set; }
    }
}

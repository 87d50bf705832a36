using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Ticks on a discrete axis
    /// </summary>
    /// <remarks>
    /// Defined in:
    /// AxisTick.cs
    /// </remarks>
    public class AxisTick
    {
        /// <summary>
        /// Initializes a new instance of the AxisTick class.
        /// </summary>
        public AxisTick() { }

        /// <summary>
        /// Initializes a new instance of the AxisTick class.
        /// </summary>
        /// <param name="tag">This will be tick value</param>
        /// <param name="value">The index of this tick on the axis</param>
        public AxisTick(string tag = default(string), double? value = default(double?))
        {
            Tag = tag;
            // Value is documented as an index but typed double?, so it can hold a fractional
            // position or be null. Tag carries the tick value as text.
            Value = value;
        }

        /// <summary>
        /// This will be tick value
        /// </summary>
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }

        /// <summary>
        /// The index of this tick on the axis
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public double? Value { get; set; }

    }
}

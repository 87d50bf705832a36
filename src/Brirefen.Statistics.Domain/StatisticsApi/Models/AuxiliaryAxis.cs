using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.StatisticsApi.Models
{
    ///<summary>
    /// Auxiliary continuous axes in chart visualization of variation diagram.
    /// The auxiliary axis is added after the primary axis, with Order indicating
    /// the offset along the direction of the primary axis. The ticks listed
    /// here will not be maintained on the primary axis by ticks contains the
    /// same values.
    /// </summary>
    /// <remarks>
    /// Defined in:
    /// AuxiliaryAxis.cs
    /// </remarks>
    public class AuxiliaryAxis
    {
        /// <summary>
        /// Initializes a new instance of the AuxiliaryAxis class.
        /// </summary>
        public AuxiliaryAxis() { }

        /// <summary>
        /// Initializes a new instance of the AuxiliaryAxis class.
        /// </summary>
        /// <param name="axisUnit">The unit associated to this axis</param>
        /// <param name="order">Used for calculating the point where the
        /// auxiliary axis meets the primary axis. Axis transformation should be
        /// B + unit(A) * Order, where A is the primary axis, B is the auxiliary
        /// one, unit(A) is a unit vector along the declining direction of axis
        /// A.</param>
        /// <param name="nameKey">Name key of the axis, names will be constructed
        /// for example by appending 'Axis1' for the first auxiliary axis</param>
        /// <param name="ticks">The ticks on the axis</param>
        public AuxiliaryAxis(string axisUnit = default(string), int? order = default(int?), string nameKey = default(string), IList<AxisTick> ticks = default(IList<AxisTick>))
        {
            AxisUnit = axisUnit;
            // Worked example of the documented transform: with Order 2, the auxiliary axis B meets
            // the primary axis at B + 2·unit(A), two unit steps along the declining direction of
            // A. Order is nullable, and nothing here supplies a value when it is null.
            Order = order;
            // NameKey is a prefix. Per its doc, the first auxiliary axis gets 'Axis1' appended, so
            // the key "X" gives "XAxis1".
            NameKey = nameKey;
            // The ticks list is stored by reference, not copied.
            Ticks = ticks;
        }

        /// <summary>
        /// The unit associated to this axis
        /// </summary>
        [JsonProperty(PropertyName = "axisUnit")]
        public string AxisUnit { get; set; }

        /// <summary>
        /// Used for calculating the point where the auxiliary axis meets the
        /// primary axis. Axis transformation should be B + unit(A) * Order,
        /// where A is the primary axis, B is the auxiliary one, unit(A) is a
        /// unit vector along the declining direction of axis A.
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }

        /// <summary>
        /// Name key of the axis, names will be constructed for example by
        /// appending 'Axis1' for the first auxiliary axis
        /// </summary>
        [JsonProperty(PropertyName = "nameKey")]
        public string NameKey { get; set; }

        /// <summary>
        /// The ticks on the axis
        /// </summary>
        [JsonProperty(PropertyName = "ticks")]
        public IList<AxisTick> Ticks { get; set; }

    }
}

/*
 * Mutable ISliderData implementation that holds a slider's position, orientation, drawing flags,
 * label texts and long-label/long-value flags. The intersection point list is created once per
 * instance and has no setter, so callers fill it by adding items rather than replacing it.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Chart.Contract.Charts;

namespace Brirefen.Statistics.Chart.Domain
{
    public class SliderData : ISliderData
    {
        public int X { get; set; }

        public int Y { get; set; }

        public bool IsHorizontal { get; set; }

        public bool ExtendSliderToAxisDescription { get; set; }

        public bool DrawSliderHandle { get; set; }

        public IList<ISliderIntersectionPoint> IntersectionPoints { get; } = new List<ISliderIntersectionPoint>();

        public string Text { get; set; }

        public string SliderUnit { get; set; }

        public string SliderValue { get; set; }

        public bool IsLongLabel { get; set; }

        public bool IsLongValue { get; set; }
    }
}

/*
 * Holds per-chart options handed to IChartFactory.CreateChart; the text scale starts at 1 and
 * every flag starts false.
 */
namespace Brirefen.Statistics.Chart.Contract
{
  public  class ChartConfig
    {
        public bool SliderEnabled { get; set; }

        public float TextScaleFactor { get; set; } = 1;

        public bool DrawYAxisUnit { get; set; }

        public bool AlternatingHorizontalLabeling { get; set; } 
    }
}

namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Brirefen.Statistics.Chart.Contract.Charts;
  using Brirefen.Statistics.Core.Contract.InteractiveTable;
  using Brirefen.Statistics.Core.Reports.Utils;
  using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;
  using Xamarin.Forms;

  /// <summary>
  /// The colour of a USP band (up to 5, 25, 50, 75, 95 %, above), as the reports use it: for a USP the parameter gives
  /// (the legend), for a characteristic's USP, and for a slider intersection point's percentile (parameter "Label": its
  /// label in the band colour, "Value": its value written in the band colour). With ForegroundColor, the colour of the
  /// text on it.
  /// </summary>
  public class UspToColorConverter : IValueConverter
  {
    public bool ForegroundColor { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // An int parameter wins over the value. This is the legend, where the parameter itself is
      // the USP.
      if (parameter is int usp)
      {
        return this.ForegroundColor ? Color.White : BandColor(usp);
      }

      if (value is InteractiveTableUspValueViewModel uspValue)
      {
        if (uspValue.Value == null)
        {
          return Color.Default;
        }

        // The Very range is coloured as 99, which falls in the top band whatever Value holds.
        return this.ForegroundColor ? Color.White : BandColor(uspValue.Range == EuspRange.Very ? 99 : uspValue.Value.Value);
      }

      if (value is ISliderIntersectionPoint point
        && double.TryParse(point.Percentile?.TrimEnd('%', ' '), NumberStyles.Float, culture, out var percentile))
      {
        var isLabel = "Label".Equals(parameter);
        // Label without ForegroundColor, or Value with it, gives the band colour. Label with it
        // gives white. Value without it gives transparent.
        return isLabel != this.ForegroundColor ? BandColor(percentile) : isLabel ? Color.White : Color.Transparent;
      }

      return Color.Default;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    private static Color BandColor(double usp)
    {
      var color = UspColorHelper.GetColorFromUspValue(usp);
      // Channels arrive as 0–255, while Color takes 0–1, so 255 becomes 1.0.
      return new Color(color.Red / 255d, color.Green / 255d, color.Blue / 255d, color.Alpha / 255d);
    }
  }
}

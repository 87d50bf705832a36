/*
 * Turns a USP range into the sign text shown before a percentile, using the ToSign extension from
 * the reports.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Brirefen.Statistics.Core.Contract.InteractiveTable;
  using Brirefen.Statistics.Core.Reports.Extensions;
  using Xamarin.Forms;

  /// <summary>The sign shown before a USP: "&lt;" below 5, "&gt;" above 95, none between.</summary>
  public class UspRangeToSignConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Any value that is not an EuspRange, null included, gives null instead of throwing.
      return value is EuspRange range ? range.ToSign() : null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

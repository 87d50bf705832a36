/*
 * Turns any bound value into displayable text, showing null as a visible marker; ConvertBack
 * passes values through unchanged.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class DebugConverter : IValueConverter
  {
    /// <summary>
    /// Returned for null so that an empty binding is still visible on screen.
    /// </summary>
    private static readonly object NullReplacement = "<null>";

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
      {
        return NullReplacement;
      }

      return value.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value;
    }
  }
}

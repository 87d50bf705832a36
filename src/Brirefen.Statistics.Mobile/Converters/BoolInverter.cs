/*
 * Negates a bound boolean for one-way bindings; any input that is not a bool, including null,
 * yields null rather than a boolean.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolInverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is bool boolValue)
      {
        return !boolValue;
      }

      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

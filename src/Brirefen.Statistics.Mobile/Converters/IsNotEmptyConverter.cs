/*
 * Turns a bound value into a bool for one-way bindings: true only for a string with at least one
 * character.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  /// <summary>True when the text is neither null nor empty.</summary>
  public class IsNotEmptyConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A non-string value becomes null through the as cast, so numbers and other objects also
      // give false.
      return !string.IsNullOrEmpty(value as string);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  /// <summary>A number that may be missing (int?, double?) to the text of an entry and back; an empty text is no number.</summary>
  public class NullableConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Formats with the binding culture, which ConvertBack also parses with, so "1,5" round-trips
      // under a culture that uses a decimal comma.
      return value == null ? string.Empty : System.Convert.ToString(value, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var text = value as string;
      // Empty text or text of only spaces means no number.
      if (string.IsNullOrWhiteSpace(text))
      {
        return null;
      }

      try
      {
        // Unwraps int? to int, because ChangeType cannot target Nullable<T>.
        return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(targetType) ?? targetType, culture);
      }
      catch (FormatException)
      {
        return null;
      }
      catch (OverflowException)
      {
        return null;
      }
    }
  }
}

namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  /// <summary>A version as text; the parameter is the number of its components to show (all when none is given).</summary>
  public class VersionToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is Version version))
      {
        return null;
      }

      return parameter == null ? version.ToString() : version.ToString(System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

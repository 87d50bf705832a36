/*
 * Looks up an icon image by a string key through a shared icon service, with an optional suffix
 * taken from the converter parameter, and falls back to a placeholder resource image when the
 * service finds nothing.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Controls;
  using Extensions;
  using Services;
  using Xamarin.Forms;

  public class IconServiceImageConverter : IValueConverter
  {
    /// <summary>
    /// Static, so one service is shared by every instance; Init must run before the first Convert,
    /// which calls this field directly.
    /// </summary>
    private static IIconService iconService;

    public static void Init(IIconService service)
    {
      iconService = service;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The bound value must be a string or null; a null or empty key gives no image at all.
      var key = (string)value;
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      // A non-empty string parameter is appended to the key, for example key "home" with parameter
      // "Selected" becomes "homeSelected".
      if (parameter is string arg)
      {
        if (!string.IsNullOrEmpty(arg))
        {
          key += arg;
        }
      }

      var source = iconService.GetIcon(key);
      // A null result from the service is replaced with a placeholder image built through
      // ImageResourceExtension.
      if (source == null)
      {
        var imgExtension = new ImageResourceExtension
        {
          Source = "Brirefen.Statistics.Mobile.Resources.Images.IconPlaceholder.png"
        };
        source = (ImageSource)imgExtension.ProvideValue(null);
      }

      return source;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

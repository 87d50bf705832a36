/*
 * Replaces a missing bound text with a translated placeholder, looked up through a provider that
 * all instances share. Init must run before the first missing value is converted.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Brirefen.Statistics.Core.Contract.Providers;
  using Xamarin.Forms;

  /// <summary>
  /// Shows the translation of <see cref="NullTextTranslationKey"/> in place of a missing (null or empty) text.
  /// </summary>
  public class NullToTextConverter : IValueConverter
  {
    /// <summary>
    /// Static, so the single provider set by Init serves every converter instance declared in XAML.
    /// </summary>
    private static ITranslationProvider translationProvider;

    public static void Init(ITranslationProvider provider)
    {
      translationProvider = provider;
    }

    public string NullTextTranslationKey { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Equals with string.Empty matches only the empty string, so whitespace-only text passes
      // through unchanged, as does any non-string value.
      if (value == null || Equals(value, string.Empty))
      {
        return translationProvider.GetApplicationTranslation(this.NullTextTranslationKey);
      }

      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

/*
 * Picks an image for a nullable bool: a missing value gets its own bindable image, and every other
 * value goes to the base converter.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  /// <summary>As BoolToImageSourceConverter, with NullValue for a bool? without value (e.g. a partly checked group).</summary>
  public class NullableBoolToImageSourceConverter : BoolToImageSourceConverter
  {
    /// <summary>
    /// A bindable property, so the image can be set or bound in XAML; when unset it is null, and a
    /// missing value then yields no image.
    /// </summary>
    public static readonly BindableProperty NullValueProperty = BindableProperty.Create(
      nameof(NullValue), typeof(ImageSource), typeof(NullableBoolToImageSourceConverter));

    public ImageSource NullValue
    {
      get => (ImageSource)this.GetValue(NullValueProperty);
      set => this.SetValue(NullValueProperty, value);
    }

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The null check comes first, so the base Convert only ever receives a value.
      return value == null ? this.NullValue : base.Convert(value, targetType, parameter, culture);
    }
  }
}

/*
 * Picks one of two image sources from a bound boolean, such as an icon for a toggled state.
 * TrueValue and FalseValue are bindable, so either can be set or bound in XAML.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolToImageSourceConverter : BindableObject, IValueConverter
  {
    /// <summary>
    /// No default value is passed, so both sources stay null until set, and an unset branch shows
    /// no image.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty = BindableProperty.Create(
      nameof(TrueValue), typeof(ImageSource), typeof(BoolToImageSourceConverter));

    public static readonly BindableProperty FalseValueProperty = BindableProperty.Create(
      nameof(FalseValue), typeof(ImageSource), typeof(BoolToImageSourceConverter));

    public ImageSource TrueValue
    {
      get => (ImageSource)this.GetValue(TrueValueProperty);
      set => this.SetValue(TrueValueProperty, value);
    }

    public ImageSource FalseValue
    {
      get => (ImageSource)this.GetValue(FalseValueProperty);
      set => this.SetValue(FalseValueProperty, value);
    }

    /// <summary>
    /// FalseValue is the fallback for null or non-bool input; the method is virtual so a subclass
    /// can change the choice.
    /// </summary>
    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var localObject = this.FalseValue;

      if (value is bool boolValue)
      {
        localObject = boolValue ? this.TrueValue : this.FalseValue;
      }

      return localObject;
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

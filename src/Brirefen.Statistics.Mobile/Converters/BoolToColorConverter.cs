/*
 * Maps a bound boolean to one of two colors set on the converter, usually in XAML. Deriving from
 * BindableObject lets TrueValue and FalseValue themselves be bound or styled instead of fixed.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolToColorConverter : BindableObject, IValueConverter
  {
    /// <summary>
    /// Both colors start as default(Color) until they are set.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty = BindableProperty.Create(
      nameof(TrueValue), typeof(Color), typeof(BoolToColorConverter), default(Color));

    public static readonly BindableProperty FalseValueProperty = BindableProperty.Create(
      nameof(FalseValue), typeof(Color), typeof(BoolToColorConverter), default(Color));

    public Color TrueValue
    {
      get { return (Color)this.GetValue(TrueValueProperty); }
      set { this.SetValue(TrueValueProperty, value); }
    }

    public Color FalseValue
    {
      get { return (Color)this.GetValue(FalseValueProperty); }
      set { this.SetValue(FalseValueProperty, value); }
    }

    /// <summary>
    /// Starts from FalseValue, so a null or non-bool input gives the same color as false; only a
    /// true bool picks TrueValue.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var localColor = this.FalseValue;

      if (value is bool boolValue)
      {
        localColor = boolValue ? this.TrueValue : this.FalseValue;
      }

      return localColor;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

/*
 * Chooses one of two Thickness values, such as a margin or padding, from a bound boolean.
 * TrueValue and FalseValue are bindable, so either can be set or bound in XAML.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolToThicknessConverter : BindableObject, IValueConverter
  {
    /// <summary>
    /// Both start as default(Thickness), which is zero on every side.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty = BindableProperty.Create(
      nameof(TrueValue), typeof(Thickness), typeof(BoolToThicknessConverter), default(Thickness));

    public static readonly BindableProperty FalseValueProperty = BindableProperty.Create(
      nameof(FalseValue), typeof(Thickness), typeof(BoolToThicknessConverter), default(Thickness));

    public Thickness TrueValue
    {
      get { return (Thickness)this.GetValue(TrueValueProperty); }
      set { this.SetValue(TrueValueProperty, value); }
    }

    public Thickness FalseValue
    {
      get { return (Thickness)this.GetValue(FalseValueProperty); }
      set { this.SetValue(FalseValueProperty, value); }
    }

    /// <summary>
    /// Starts from FalseValue, so null or non-bool input gets the same thickness as false; only a
    /// true bool switches to TrueValue.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var thickness = this.FalseValue;

      if (value is bool boolValue)
      {
        thickness = boolValue ? this.TrueValue : this.FalseValue;
      }

      return thickness;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

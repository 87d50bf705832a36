/*
 * Turns a bound boolean into one of two double values, such as a width, height or spacing.
 * TrueValue and FalseValue are bindable, so either can be set or bound in XAML.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolToLengthConverter : BindableObject, IValueConverter
  {
    /// <summary>
    /// Both values default to 0.0, so an unset branch yields zero.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty = BindableProperty.Create(
      nameof(TrueValue), typeof(double), typeof(BoolToLengthConverter), 0.0);

    public static readonly BindableProperty FalseValueProperty = BindableProperty.Create(
      nameof(FalseValue), typeof(double), typeof(BoolToLengthConverter), 0.0);

    public double TrueValue
    {
      get { return (double)this.GetValue(TrueValueProperty); }
      set { this.SetValue(TrueValueProperty, value); }
    }

    public double FalseValue
    {
      get { return (double)this.GetValue(FalseValueProperty); }
      set { this.SetValue(FalseValueProperty, value); }
    }

    /// <summary>
    /// Returns a boxed double: TrueValue for true, FalseValue for false, null or any non-bool
    /// input.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var localValue = this.FalseValue;

      if (value is bool boolValue)
      {
        localValue = boolValue ? this.TrueValue : this.FalseValue;
      }

      return localValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

/*
 * Maps a bound boolean to one of two grid lengths, so a row or column can be sized by a flag.
 * TrueValue and FalseValue are bindable properties, so they can be set or bound in XAML.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Xamarin.Forms;

  public class BoolToGridLengthConverter : BindableObject, IValueConverter
  {
    /// <summary>
    /// Both lengths start as default(GridLength) until they are set.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty = BindableProperty.Create(
      nameof(TrueValue), typeof(GridLength), typeof(BoolToGridLengthConverter), default(GridLength));

    public static readonly BindableProperty FalseValueProperty = BindableProperty.Create(
      nameof(FalseValue), typeof(GridLength), typeof(BoolToGridLengthConverter), default(GridLength));

    public GridLength TrueValue
    {
      get { return (GridLength)this.GetValue(TrueValueProperty); }
      set { this.SetValue(TrueValueProperty, value); }
    }

    public GridLength FalseValue
    {
      get { return (GridLength)this.GetValue(FalseValueProperty); }
      set { this.SetValue(FalseValueProperty, value); }
    }

    /// <summary>
    /// Starts from FalseValue, so null or any non-bool input sizes the row or column exactly as
    /// false does; only a true bool gives TrueValue.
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

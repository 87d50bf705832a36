/*
 * Turns a bound double into a grid length 12 smaller, otherwise falls back to 48.
 */
using Xamarin.Forms;
using ValueConverters;
using System;
using System.Globalization;

namespace Brirefen.Statistics.Mobile.Controls
{
    public class DoubleToGridLengthConverter : ConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negative values, non-doubles and null take the fallback; 40 gives 28, and 5 clamps
            // to 0.
            if (value is double && !((double)value < 0))
                return (GridLength)Math.Max(0, (double)value - 12);
            return (GridLength)48;
        }
    }
}

/*
 * Converts a bound value into a grid column span: null gives 3 columns, anything else gives 1.
 */
using System;
using ValueConverters;

namespace Brirefen.Statistics.Mobile.Controls
{
    public class ColumnSpanConverter : ConverterBase
    {
        protected override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? 3 : 1;
        }
    }
}

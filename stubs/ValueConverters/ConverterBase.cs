// Stand-in for ValueConverters.NET's ConverterBase (no registry serves ValueConverters): a Xamarin.Forms value
// converter whose subclasses give Convert; converting back is not supported.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValueConverters
{
    public abstract class ConverterBase : IValueConverter
    {
        protected abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

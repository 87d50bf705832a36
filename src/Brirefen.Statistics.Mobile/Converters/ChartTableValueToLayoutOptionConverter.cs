/*
 * Turns a chart table cell's alignment into view LayoutOptions: Left becomes Start, Center stays
 * Center, Right becomes End.
 */
namespace Brirefen.Statistics.Mobile.Converters
{
  using System;
  using System.Globalization;
  using Core.Contract.Chart;
  using Xamarin.Forms;

  public class ChartTableValueToLayoutOptionConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Input that is not a ChartTableValueBase, null included, returns null.
      if (value is ChartTableValueBase chartTableValue)
      {
        switch (chartTableValue.Alignment)
        {
          case ECellAlignment.Left:
            return LayoutOptions.Start;
          case ECellAlignment.Center:
            return LayoutOptions.Center;
          case ECellAlignment.Right:
            return LayoutOptions.End;
          default:
            // An alignment outside the three handled values throws instead of choosing a layout.
            throw new ArgumentException("Invalid chart table value alignment.");
        }
      }

      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

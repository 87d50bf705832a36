/*
 * Wraps a ChartTable whose border and header colors are read from the application's resources when
 * the view is built, so the Divider and TableHeaderBackgroundColor resources must exist before
 * construction.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The tables of the chart in its binding context (ChartViewModel.ChartTables), drawn by a ChartTable.</summary>
    public class ChartTableView : ContentView
    {
        public ChartTableView()
        {
            var table = new ChartTable
            {
                TableBorderColor = (Color)Application.Current.Resources["Divider"],
                HeaderSeparatorColor = (Color)Application.Current.Resources["Divider"],
                HeaderBorderSeparatorColor = (Color)Application.Current.Resources["TableHeaderBackgroundColor"],
            };
            // The binding has no explicit source, so it resolves against the binding context that
            // the inner table inherits as this view's Content.
            table.SetBinding(ChartTable.ItemsSourceProperty, new Binding("ChartTables", BindingMode.OneWay));
            Content = table;
        }
    }
}

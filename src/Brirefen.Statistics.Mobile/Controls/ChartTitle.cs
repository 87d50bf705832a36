using System;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>
    /// A chart's title that wraps word by word, followed by its unit: each word a view from the TitleCellTemplate of the
    /// control's resources, the unit one from its UnitCellTemplate (a label of its own, e.g. to be tapped).
    /// </summary>
    public class ChartTitle : WrapLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(ChartTitle), propertyChanged: OnTextChanged);

        public static readonly BindableProperty UnitProperty = BindableProperty.Create(
            nameof(Unit), typeof(string), typeof(ChartTitle), propertyChanged: OnTextChanged);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue) => ((ChartTitle)bindable).CreateCells();

        private void CreateCells()
        {
            // Cells are rebuilt from scratch on every change of Title or Unit, so no cell from an
            // earlier text remains.
            Children.Clear();
            // A null title gives no word cells, and repeated spaces give no empty cells; "Sales
            // per month" gives three cells.
            foreach (var word in (Title ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Children.Add(CreateCell("TitleCellTemplate", word));
            }

            // A null or empty unit adds no unit cell, so the title then ends with its last word.
            if (!string.IsNullOrEmpty(Unit))
            {
                Children.Add(CreateCell("UnitCellTemplate", Unit));
            }
        }

        private Label CreateCell(string templateKey, string text)
        {
            // Each call makes a new view, and the template must produce a Label or the cast
            // throws.
            var label = (Label)((DataTemplate)Resources[templateKey]).CreateContent();
            label.Text = text;
            return label;
        }
    }
}

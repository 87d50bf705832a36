using System.Collections;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A grid with a column of equal width for each item of ItemsSource, made from ItemTemplate.</summary>
    public class StackedGrid : Grid, IItemsLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = ItemTemplates.ItemsSourceProperty(typeof(StackedGrid));

        public static readonly BindableProperty ItemTemplateProperty = ItemTemplates.ItemTemplateProperty(typeof(StackedGrid));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        void IItemsLayout.CreateItems()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            foreach (var view in ItemTemplates.CreateViews(this))
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Children.Add(view, ColumnDefinitions.Count - 1, 0);
            }
        }
    }
}

using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A grid with a column of equal width for each item of ItemsSource, made from ItemTemplate.</summary>
    public class StackedGrid : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(StackedGrid), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(StackedGrid), null, propertyChanged: (bindable, oldValue, newValue) => ((StackedGrid)bindable).CreateItems());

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

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (StackedGrid)bindable;
            ItemTemplates.Observe(oldValue, newValue, grid.OnItemsChanged);
            grid.CreateItems();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateItems();

        private void CreateItems()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            foreach (var view in ItemTemplates.CreateViews(ItemsSource, ItemTemplate, this))
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Children.Add(view, ColumnDefinitions.Count - 1, 0);
            }
        }
    }
}

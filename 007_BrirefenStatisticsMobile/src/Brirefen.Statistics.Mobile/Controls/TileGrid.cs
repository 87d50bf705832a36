using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>Tiles made from ItemTemplate for the items of ItemsSource, ItemsPerRow in each row.</summary>
    public class TileGrid : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(TileGrid), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(TileGrid), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemsPerRowProperty = BindableProperty.Create(
            nameof(ItemsPerRow), typeof(int), typeof(TileGrid), 3, validateValue: (bindable, value) => (int)value > 0, propertyChanged: OnLayoutChanged);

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

        public int ItemsPerRow
        {
            get => (int)GetValue(ItemsPerRowProperty);
            set => SetValue(ItemsPerRowProperty, value);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (TileGrid)bindable;
            ItemTemplates.Observe(oldValue, newValue, grid.OnItemsChanged);
            grid.CreateTiles();
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue) => ((TileGrid)bindable).CreateTiles();

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateTiles();

        private void CreateTiles()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            for (var column = 0; column < ItemsPerRow; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var index = 0;
            foreach (var view in ItemTemplates.CreateViews(ItemsSource, ItemTemplate, this))
            {
                if (index % ItemsPerRow == 0)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                Children.Add(view, index % ItemsPerRow, index / ItemsPerRow);
                index++;
            }
        }
    }
}

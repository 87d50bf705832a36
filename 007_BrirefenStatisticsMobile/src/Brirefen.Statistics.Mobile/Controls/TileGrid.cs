using System.Collections;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>Tiles made from ItemTemplate for the items of ItemsSource, ItemsPerRow in each row.</summary>
    public class TileGrid : Grid, IItemsLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = ItemTemplates.ItemsSourceProperty(typeof(TileGrid));

        public static readonly BindableProperty ItemTemplateProperty = ItemTemplates.ItemTemplateProperty(typeof(TileGrid));

        public static readonly BindableProperty ItemsPerRowProperty = BindableProperty.Create(
            nameof(ItemsPerRow), typeof(int), typeof(TileGrid), 3, propertyChanged: ItemTemplates.OnLayoutChanged);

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

        void IItemsLayout.CreateItems()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            for (var column = 0; column < ItemsPerRow; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var index = 0;
            foreach (var view in ItemTemplates.CreateViews(this))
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

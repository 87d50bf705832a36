/*
 * Rebuilds its whole grid whenever the item source or template changes, a subclass's layout
 * property changes, or an observable source raises CollectionChanged. Children, rows and columns
 * are cleared first. Then it adds as many star columns as ColumnsFor returns and one auto row per
 * filled row. Subclasses only choose the column count. Each item's view gets the item as binding
 * context and is placed at column index % columns, row index / columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>
    /// A grid with a view for each item of ItemsSource, made from ItemTemplate (a DataTemplateSelector picks one per item;
    /// a cell gives its view), laid out row by row in as many columns as the layout asks for; it follows the changes of
    /// an observable collection.
    /// </summary>
    public abstract class ItemsGrid : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsGrid), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsGrid), null, propertyChanged: OnLayoutChanged);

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

        /// <summary>
        /// Also serves as the change callback for subclasses' own layout properties, such as
        /// TileGrid.ItemsPerRow.
        /// </summary>
        protected static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue) => ((ItemsGrid)bindable).CreateItems();

        /// <summary>The number of columns for <paramref name="itemCount"/> items.</summary>
        protected abstract int ColumnsFor(int itemCount);

        /// <summary>
        /// The handler is moved from the old collection to the new one, so the grid stops listening
        /// to a source it no longer shows. A source that does not raise CollectionChanged is read
        /// only here.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (ItemsGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= grid.OnItemsChanged;
            }

            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += grid.OnItemsChanged;
            }

            grid.CreateItems();
        }

        /// <summary>
        /// Every change, whatever its action, triggers a full rebuild rather than an incremental
        /// update.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateItems();

        private void CreateItems()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            // With no template or no source the grid shows nothing but still gets one column. The
            // source is copied to a list so Count and indexing work for any IEnumerable.
            var items = ItemTemplate == null || ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList();
            // Math.Max keeps at least one column. Otherwise, for example, a TileGrid with
            // ItemsPerRow set to 0 would divide by zero in index % columns below.
            var columns = Math.Max(1, ColumnsFor(items.Count));
            for (var column = 0; column < columns; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            for (var index = 0; index < items.Count; index++)
            {
                // A new row opens at every multiple of columns. With 3 columns, items 0, 3 and 6
                // each start a row, so 7 items give 3 rows.
                if (index % columns == 0)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // A selector picks a template for each item; a plain template is used for all
                // items.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(items[index], this) : ItemTemplate;
                var content = template.CreateContent();
                // A cell template yields a ViewCell, whose inner View is what goes into the grid.
                // Any other content is cast to View.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = items[index];
                // With 3 columns, item 4 lands at column 4 % 3 = 1, row 4 / 3 = 1.
                Children.Add(view, index % columns, index / columns);
            }
        }
    }
}

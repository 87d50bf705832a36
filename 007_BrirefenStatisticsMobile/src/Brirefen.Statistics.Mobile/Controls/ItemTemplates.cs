using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>A layout with a view for each item of ItemsSource, made from ItemTemplate.</summary>
    internal interface IItemsLayout
    {
        IEnumerable ItemsSource { get; }

        DataTemplate ItemTemplate { get; }

        /// <summary>Makes the views again, for the items as they are now.</summary>
        void CreateItems();
    }

    /// <summary>What the item layouts (StackedGrid, StackedList, TileGrid) share: their properties, one view per item.</summary>
    internal static class ItemTemplates
    {
        private static readonly ConditionalWeakTable<IItemsLayout, NotifyCollectionChangedEventHandler> ItemsChangedHandlers =
            new ConditionalWeakTable<IItemsLayout, NotifyCollectionChangedEventHandler>();

        /// <summary>The items; the layout follows the changes of an observable collection.</summary>
        public static BindableProperty ItemsSourceProperty(Type declaringType) => BindableProperty.Create(
            nameof(IItemsLayout.ItemsSource), typeof(IEnumerable), declaringType, null, propertyChanged: OnItemsSourceChanged);

        /// <summary>The template of an item's view; a DataTemplateSelector picks one per item.</summary>
        public static BindableProperty ItemTemplateProperty(Type declaringType) => BindableProperty.Create(
            nameof(IItemsLayout.ItemTemplate), typeof(DataTemplate), declaringType, null, propertyChanged: OnLayoutChanged);

        public static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue) => ((IItemsLayout)bindable).CreateItems();

        /// <summary>A view for each item (from the template a selector picks; a cell gives its view), bound to the item.</summary>
        public static IList<View> CreateViews(IItemsLayout layout)
        {
            if (layout.ItemsSource == null || layout.ItemTemplate == null)
            {
                return new List<View>();
            }

            return layout.ItemsSource.Cast<object>().Select(item =>
            {
                var template = layout.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, (BindableObject)layout) : layout.ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                return view;
            }).ToList();
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (IItemsLayout)bindable;
            var onItemsChanged = ItemsChangedHandlers.GetValue(layout, l => (sender, e) => l.CreateItems());
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= onItemsChanged;
            }

            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += onItemsChanged;
            }

            layout.CreateItems();
        }
    }
}

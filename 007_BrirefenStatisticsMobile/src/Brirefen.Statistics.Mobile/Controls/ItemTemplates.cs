using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>What the item controls (StackedGrid, StackedList, TileGrid) share: one view per item, made from the item template.</summary>
    internal static class ItemTemplates
    {
        /// <summary>Follows the changes of a new items source and no longer those of the old one.</summary>
        public static void Observe(object oldItems, object newItems, NotifyCollectionChangedEventHandler onChanged)
        {
            if (oldItems is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= onChanged;
            }

            if (newItems is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += onChanged;
            }
        }

        /// <summary>A view for each item (the template a selector picks; a cell gives its view), bound to the item.</summary>
        public static IList<View> CreateViews(IEnumerable items, DataTemplate itemTemplate, BindableObject container)
        {
            if (items == null || itemTemplate == null)
            {
                return new List<View>();
            }

            return items.Cast<object>().Select(item =>
            {
                var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : itemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                return view;
            }).ToList();
        }
    }
}

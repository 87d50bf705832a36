using System.Collections;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The items of ItemsSource one below the other, each made from ItemTemplate (a DataTemplateSelector picks per item).</summary>
    public class StackedList : StackLayout, IItemsLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = ItemTemplates.ItemsSourceProperty(typeof(StackedList));

        public static readonly BindableProperty ItemTemplateProperty = ItemTemplates.ItemTemplateProperty(typeof(StackedList));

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
            foreach (var view in ItemTemplates.CreateViews(this))
            {
                Children.Add(view);
            }
        }
    }
}

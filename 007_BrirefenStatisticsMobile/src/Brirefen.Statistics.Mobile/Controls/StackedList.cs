using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The items of ItemsSource one below the other, each made from ItemTemplate (a DataTemplateSelector picks per item).</summary>
    public class StackedList : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(StackedList), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(StackedList), null, propertyChanged: (bindable, oldValue, newValue) => ((StackedList)bindable).CreateItems());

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
            var list = (StackedList)bindable;
            ItemTemplates.Observe(oldValue, newValue, list.OnItemsChanged);
            list.CreateItems();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateItems();

        private void CreateItems()
        {
            Children.Clear();
            foreach (var view in ItemTemplates.CreateViews(ItemsSource, ItemTemplate, this))
            {
                Children.Add(view);
            }
        }
    }
}

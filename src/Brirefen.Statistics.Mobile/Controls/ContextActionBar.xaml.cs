/*
 * Exposes a bindable ItemsSource on this grid and forwards each new value to its StackedGrid
 * element, so a binding set on this control reaches the inner list.
 */
using System.Collections;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class ContextActionBar : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ContextActionBar), null, BindingMode.OneWay, null, ItemsSourceChanged, null, null, null);

        public virtual IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

		public ContextActionBar()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Runs after each change to ItemsSourceProperty; the old value is ignored and a null value
		/// is passed on as is.
		/// </summary>
		private static void ItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((ContextActionBar)bindable).StackedGrid.ItemsSource = (IEnumerable)newvalue;
        }
	}
}

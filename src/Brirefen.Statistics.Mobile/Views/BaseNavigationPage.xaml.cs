/*
 * Serves as a content page with its own left and right toolbar item collections, which replace the
 * native navigation bar. The native bar and back button are switched off in the constructor. The
 * toolbar items follow the page's BindingContext in two ways. New items pick it up the moment they
 * are added. All items are updated again whenever the page's context changes.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Brirefen.Statistics.Mobile.Controls;

using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Views
{
    public partial class BaseNavigationPage : ContentPage
    {
        /// <summary>
        /// Defaults to true; this flag is separate from the native NavigationPage setting, which
        /// the constructor always turns off.
        /// </summary>
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.Create(
            "HasNavigationBar",
            typeof(bool),
            typeof(BaseNavigationPage),
            true);

        public ObservableCollection<CustomToolbarItem> LeftToolbarItems { get; internal set; }

        public ObservableCollection<CustomToolbarItem> RightToolbarItems { get; internal set; }

        public bool HasNavigationBar
        {
            get => (bool)GetValue(HasNavigationBarProperty);
            set => SetValue(HasNavigationBarProperty, value);
        }

        public BaseNavigationPage()
        {
            // The native bar and back button are hidden on every page of this kind.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The collections and their handlers are set up before InitializeComponent, so that
            // toolbar items declared in XAML land in live collections and trigger the handler.
            RightToolbarItems = new ObservableCollection<CustomToolbarItem>();
            RightToolbarItems.CollectionChanged += OnToolbarItemsCollectionChanged;

            LeftToolbarItems = new ObservableCollection<CustomToolbarItem>();
            LeftToolbarItems.CollectionChanged += OnToolbarItemsCollectionChanged;

            InitializeComponent();
        }

        /// <summary>
        /// Items added while BindingContext is still null get null here and are updated later by
        /// OnBindingContextChanged. Only Add events pass context on; every other action returns
        /// early.
        /// </summary>
        private void OnToolbarItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (var item in args.NewItems)
            {
                SetInheritedBindingContext(item as BindableObject, BindingContext);
            }
        }

        /// <summary>
        /// Passes the new context to every existing toolbar item, so their bindings follow the
        /// page's view model after it is set or replaced.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            foreach (var item in LeftToolbarItems)
            {
                SetInheritedBindingContext(item, BindingContext);
            }

            foreach (var item in RightToolbarItems)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
        }
    }
}

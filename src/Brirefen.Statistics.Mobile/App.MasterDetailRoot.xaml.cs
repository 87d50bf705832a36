/*
 * Sets up the Prism application so that view models are built by the dependency container. At
 * startup it loads the XAML, installs that factory and navigates to the master-detail root page,
 * throwing if navigation fails. Two private helpers build data templates: one for a tappable
 * navigation-bar icon and one for a context-action tile cell.
 */
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Mobile.ViewModels;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Unity;
using System;
using Brirefen.Statistics.Mobile.Views.NavigationRoots;
using Brirefen.Statistics.Mobile.Views.Cells;
using Brirefen.Statistics.Core.Contract.Required;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Mobile.Converters;
using Brirefen.Statistics.Mobile.Localization;
using Brirefen.Statistics.Mobile.Controls;
using Brirefen.Statistics.Mobile.Services;
using Prism.Events;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile
{
    public partial class App : PrismApplication
    {
        public App()
        {
        }

        public App(IPlatformInitializer platformInitializer) : base(platformInitializer)
        {
        }

        protected override void ConfigureViewModelLocator()
        {
            // Replaces Prism's default view-model factory so that the container builds each view
            // model and injects its dependencies. The helper picks which type to build from the
            // view and the suggested type.
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
            {
                var typeToResolve = ViewModelCreationHelper.GetViewModelTypeForView(view, type);
                return Container.Resolve(typeToResolve);
            });
        }

        /// <summary>
        /// Because this method is async void, an exception thrown here does not reach a caller as a
        /// faulted task.
        /// </summary>
        protected override async void OnInitialized()
        {

            // This runs first so that the application resources are loaded before anything reads
            // Resources.
            InitializeComponent();

            ConfigureViewModelLocator();

            var navigationService = this.Container.Resolve<INavigationService>();

            // The view must be registered for navigation under this name. The result reports a
            // failure rather than throwing.
            var result = await navigationService.NavigateAsync(nameof(MasterDetailRootView));

            if (!result.Success)
            {
                throw new InvalidOperationException(result.Exception?.Message ?? "Navigation could not be initialized");
            }
        }

        private DataTemplate CreateNavigationBarButtonTemplate()
        {
            // The lambda runs once per instantiation, so each item gets its own control tree,
            // bound to an item context that exposes Command and ImageSource.
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));

                // The image ignores input so that taps reach the host grid, which holds the tap
                // recognizer.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 30d,
                    WidthRequest = 30d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    InputTransparent = true
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageSource", BindingMode.OneWay));

                // NavigationBarGray is looked up when the template is instantiated, and a missing
                // key makes that lookup throw.
                var imageHost = new Grid
                {
                    HeightRequest = 30d,
                    WidthRequest = 30d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = (Color)Resources["NavigationBarGray"]
                };
                imageHost.GestureRecognizers.Add(tapGestureRecognizer);
                imageHost.Children.Add(image);

                var stackLayout = new StackLayout
                {
                    Padding = new Thickness(0d),
                    Orientation = StackOrientation.Vertical
                };
                stackLayout.Children.Add(imageHost);

                // The outer grid sets the cell to 39 by 39 units around the 30 by 30 icon, with
                // margin, padding and spacing all zero.
                var root = new Grid
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,
                    WidthRequest = 39d,
                    HeightRequest = 39d
                };
                root.Children.Add(stackLayout);

                return root;
            });
        }

        private DataTemplate CreateContextActionBarTileCellTemplate()
        {
            return new DataTemplate(typeof(ContextActionBarTileCell));
        }

    }
}

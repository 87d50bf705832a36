// Stand-in for Prism.Forms' IPlatformInitializer and Prism.Unity.Forms' PrismApplication (no registry serves Prism):
// the start order of Prism 7: view model locator, container, platform initializer's RegisterTypes, the app's
// RegisterTypes, OnInitialized.
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer platformInitializer)
        {
            ConfigureViewModelLocator();
            var container = new UnityContainerExtension();
            Container = container;
            container.RegisterInstance<IContainerProvider>(container);
            // Only the container and the navigation service are registered here; Prism also
            // registers services such as its event aggregator and page dialog service.
            container.Register<INavigationService, PageNavigationService>();
            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = CreateNavigationService(null);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; }

        /// <summary>View models come from the container, with an INavigationService bound to their page.</summary>
        protected virtual void ConfigureViewModelLocator()
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
                Container.GetContainer().Resolve(type, new DependencyOverride(typeof(INavigationService), CreateNavigationService(view as Page))));
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        private INavigationService CreateNavigationService(Page page)
        {
            var navigationService = Container.Resolve<INavigationService>();
            if (navigationService is PageNavigationService pageNavigationService)
            {
                pageNavigationService.Page = page;
            }

            return navigationService;
        }
    }
}

// Stand-in for Prism's view model location (Prism.Mvvm.ViewModelLocator, ViewModelLocationProvider) and page
// registration (Prism.Ioc's RegisterForNavigation); no registry serves Prism. A view whose AutowireViewModel is set gets
// its view model: the one registered for it, else by name (…Views.XPage -> …ViewModels.XPageViewModel in the view's
// assembly), made by the default factory (PrismApplication: the container).
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if ((bool?)newValue == true)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
                }
            });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);
    }

    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<Type, Type> Registered = new Dictionary<Type, Type>();
        private static Func<object, Type, object> defaultViewModelFactory = (view, type) => Activator.CreateInstance(type);

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory)
        {
            defaultViewModelFactory = viewModelFactory;
        }

        public static void Register<TView, TViewModel>()
        {
            lock (Registered)
            {
                Registered[typeof(TView)] = typeof(TViewModel);
            }
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            Type viewModelType;
            lock (Registered)
            {
                Registered.TryGetValue(viewType, out viewModelType);
            }

            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            viewModelType = viewModelType ?? viewType.Assembly.GetType(viewName + (viewName.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel"));
            if (viewModelType != null)
            {
                setDataContextCallback(view, defaultViewModelFactory(view, viewModelType));
            }
        }
    }
}

namespace Prism.Ioc
{
    public static class IContainerRegistryExtensions
    {
        /// <summary>
        /// In this stub a null or empty name is passed on unchanged, whereas Prism uses the view
        /// type's name instead; the page is also not added to Prism's page navigation registry.
        /// </summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name) where TView : Page
        {
            containerRegistry.Register(typeof(object), typeof(TView), name);
        }

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name) where TView : Page
        {
            ViewModelLocationProvider.Register<TView, TViewModel>();
            containerRegistry.RegisterForNavigation<TView>(name);
        }
    }
}

// Stand-in for Prism.Unity's container extension (no registry serves Prism): one object that is both
// IContainerRegistry and IContainerProvider over a served Unity container.
using System;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension() : this(new UnityContainer())
        {
        }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry RegisterInstance<TInterface>(TInterface instance)
        {
            Instance.RegisterInstance(instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton<T>()
        {
            Instance.RegisterSingleton<T>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            return RegisterSingleton<TFrom, TTo>(null);
        }

        // One instance per implementation, however many services it is registered for.
        public IContainerRegistry RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom
        {
            if (!Instance.IsRegistered<TTo>())
            {
                Instance.RegisterSingleton<TTo>();
            }

            Instance.RegisterType<TFrom, TTo>(name);
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterType<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>(string name) where TTo : TFrom
        {
            Instance.RegisterType<TFrom, TTo>(name);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.RegisterType(from, to, name);
            return this;
        }

        public object Resolve(Type type)
        {
            return Instance.Resolve(type);
        }

        public T Resolve<T>()
        {
            return Instance.Resolve<T>();
        }
    }

    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            return ((UnityContainerExtension)containerRegistry).Instance;
        }

        public static IUnityContainer GetContainer(this IContainerProvider containerProvider)
        {
            return ((UnityContainerExtension)containerProvider).Instance;
        }
    }
}

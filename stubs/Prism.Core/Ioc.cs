// Stand-in for Prism.Core's Prism.Ioc (no registry serves Prism): the container registry and provider
// the project's modules and App call, handing on to the served Unity container.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<TInterface>(TInterface instance);

        IContainerRegistry RegisterSingleton<T>();

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom;

        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry Register<TFrom, TTo>(string name) where TTo : TFrom;

        IContainerRegistry Register(Type from, Type to, string name);
    }
}

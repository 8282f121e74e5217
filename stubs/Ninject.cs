// Stand-in for Ninject, which the package registry does not serve: a kernel that keeps the
// bindings that NinjectWebCommon makes and builds objects through their widest constructor,
// resolving each parameter from the same bindings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    /// <summary>What a ToMethod binding is handed; the bindings here need nothing from it.</summary>
    public interface IContext
    {
    }

    public interface IKernel : IDisposable
    {
        IBindingToSyntax<T> Bind<T>();

        /// <summary>The last binding's instance, a new instance of an unbound concrete type, else null.</summary>
        object TryGet(Type service);

        IEnumerable<object> GetAll(Type service);
    }

    public interface IBindingToSyntax<T>
    {
        void To<TImplementation>() where TImplementation : T;
        void ToMethod(Func<IContext, T> method);
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, List<Func<IContext, object>>> bindings = new Dictionary<Type, List<Func<IContext, object>>>();

        public IBindingToSyntax<T> Bind<T>() => new Binding<T>(this);

        public object TryGet(Type service)
        {
            if (bindings.TryGetValue(service, out var providers))
                return providers[providers.Count - 1](this);
            if (service.IsAbstract || service.IsInterface || service.IsValueType || service.ContainsGenericParameters || service == typeof(string))
                return null;
            return Create(service);
        }

        public IEnumerable<object> GetAll(Type service) =>
            bindings.TryGetValue(service, out var providers) ? providers.Select(p => p(this)).ToList() : new List<object>();

        public void Dispose() => bindings.Clear();

        private void Add(Type service, Func<IContext, object> provider)
        {
            if (!bindings.TryGetValue(service, out var providers))
                bindings[service] = providers = new List<Func<IContext, object>>();
            providers.Add(provider);
        }

        private object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new ActivationException("No public constructor on " + type);
            var arguments = constructor.GetParameters()
                .Select(p => TryGet(p.ParameterType) ?? throw new ActivationException("No binding for " + p.ParameterType + " in " + type))
                .ToArray();
            return constructor.Invoke(arguments);
        }

        private class Binding<T> : IBindingToSyntax<T>
        {
            private readonly StandardKernel kernel;

            public Binding(StandardKernel kernel) { this.kernel = kernel; }

            public void To<TImplementation>() where TImplementation : T => kernel.Add(typeof(T), ctx => kernel.Create(typeof(TImplementation)));

            public void ToMethod(Func<IContext, T> method) => kernel.Add(typeof(T), ctx => method(ctx));
        }
    }
}

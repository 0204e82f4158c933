// Stand-in for the DryIoc container: registrations by service type, resolved by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    public interface IRegistrator
    {
        void Register(Type serviceType, Type implementationType, IReuse reuse, Setup setup);
        bool IsRegistered(Type serviceType);
    }

    public interface IResolver
    {
        object Resolve(Type serviceType, IfUnresolved ifUnresolved);
    }

    public interface IContainer : IRegistrator, IResolver, IDisposable
    {
    }

    public enum IfUnresolved
    {
        Throw,
        ReturnDefault
    }

    public interface IReuse
    {
    }

    public static class Reuse
    {
        public static readonly IReuse Transient = null;
        public static readonly IReuse Singleton = new SingletonReuse();

        sealed class SingletonReuse : IReuse
        {
        }
    }

    /// <summary>Registration options.</summary>
    public class Setup
    {
        public static readonly Setup Default = new Setup(false);

        Setup(bool allowDisposableTransient)
        {
            AllowDisposableTransient = allowDisposableTransient;
        }

        public bool AllowDisposableTransient { get; }

        public static Setup With(bool allowDisposableTransient = false) => new Setup(allowDisposableTransient);
    }

    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Services by type: a transient registration makes a new instance per resolve (a disposable one only
    /// with Setup.With(allowDisposableTransient: true)); a singleton one is made once and disposed with the container.
    /// </summary>
    public class Container : IContainer
    {
        sealed class Registration
        {
            public Type Implementation;
            public bool Singleton;
            public object Instance;
        }

        readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();
        bool _disposed;

        public Container()
        {
        }

        public void Register(Type serviceType, Type implementationType, IReuse reuse, Setup setup)
        {
            if (_disposed)
                throw new ContainerException("Container is disposed");
            if (!serviceType.IsAssignableFrom(implementationType) || implementationType.IsAbstract)
                throw new ContainerException("Unable to register " + implementationType + " as " + serviceType);
            bool singleton = reuse != null;
            if (!singleton && typeof(IDisposable).IsAssignableFrom(implementationType) && !(setup ?? Setup.Default).AllowDisposableTransient)
                throw new ContainerException("Registering Disposable Transient " + implementationType + " is not allowed: use Setup.With(allowDisposableTransient: true)");
            // Registering a service type again replaces its earlier registration here; DryIoc by
            // default keeps both, and resolving that type then fails for having more than one
            // default registration.
            _registrations[serviceType] = new Registration { Implementation = implementationType, Singleton = singleton };
        }

        public bool IsRegistered(Type serviceType) => _registrations.ContainsKey(serviceType);

        public object Resolve(Type serviceType, IfUnresolved ifUnresolved)
        {
            if (_disposed)
                throw new ContainerException("Container is disposed");
            if (!_registrations.TryGetValue(serviceType, out var registration))
            {
                if (ifUnresolved == IfUnresolved.ReturnDefault)
                    return null;
                throw new ContainerException("Unable to resolve " + serviceType + ": it is not registered");
            }
            if (registration.Singleton)
                return registration.Instance ??= Create(registration.Implementation);
            return Create(registration.Implementation);
        }

        /// <summary>Uses the public constructor with the most parameters the container can resolve.</summary>
        object Create(Type implementation)
        {
            // Choosing among several public constructors is this stub's own rule: DryIoc by
            // default throws for a type with more than one public constructor unless a constructor
            // selector is given.
            foreach (var ctor in implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                if (parameters.All(p => _registrations.ContainsKey(p.ParameterType) || p.IsOptional))
                    return ctor.Invoke(parameters.Select(p => _registrations.ContainsKey(p.ParameterType) ? Resolve(p.ParameterType, IfUnresolved.Throw) : p.DefaultValue).ToArray());
            }
            throw new ContainerException("Unable to resolve " + implementation + ": no public constructor with resolvable parameters");
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            foreach (var registration in _registrations.Values)
                (registration.Instance as IDisposable)?.Dispose();
            _registrations.Clear();
        }
    }

    public static class Registrator
    {
        public static void Register<TService, TImplementation>(this IRegistrator registrator, IReuse reuse = null, Setup setup = null)
            where TImplementation : TService
        {
            registrator.Register(typeof(TService), typeof(TImplementation), reuse, setup);
        }
    }

    public static class Resolver
    {
        public static TService Resolve<TService>(this IResolver resolver, IfUnresolved ifUnresolved = IfUnresolved.Throw)
        {
            return (TService)resolver.Resolve(typeof(TService), ifUnresolved);
        }
    }
}

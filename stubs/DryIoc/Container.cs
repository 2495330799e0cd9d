// Stand-in for the DryIoc container (not served here): only the members BELDATIX calls.
// Registrations are kept here and handed on to Splat's own resolver by UseDryIocDependencyResolver.
using System.Reflection;

namespace DryIoc
{
    public interface IReuse { }

    public static class Reuse
    {
        private sealed class SingletonReuse : IReuse { }

        public static readonly IReuse Singleton = new SingletonReuse();
    }

    public interface IContainer : IDisposable
    {
        void Register(Type serviceType, Type implementationType, IReuse reuse, object serviceKey);

        void RegisterInstance(Type serviceType, object instance);

        object Resolve(Type serviceType);
    }

    public sealed class Container : IContainer
    {
        internal sealed class Registration
        {
            public Type ServiceType = null!;
            public object? ServiceKey;
            public Func<object> Factory = null!;
        }

        private readonly List<Registration> _registrations = new();
        private readonly List<IDisposable> _created = new();
        private readonly object _gate = new();

        internal IReadOnlyList<Registration> Registrations => _registrations;

        public void Register(Type serviceType, Type implementationType, IReuse reuse, object serviceKey)
        {
            Func<object> create = () => Create(implementationType);
            if (reuse == Reuse.Singleton)
            {
                var lazy = new Lazy<object>(create, LazyThreadSafetyMode.ExecutionAndPublication);
                create = () => lazy.Value;
            }
            _registrations.Add(new Registration { ServiceType = serviceType, ServiceKey = serviceKey, Factory = create });
        }

        public void RegisterInstance(Type serviceType, object instance) =>
            _registrations.Add(new Registration { ServiceType = serviceType, Factory = () => instance });

        public object Resolve(Type serviceType)
        {
            // DryIoc throws ContainerException for an unregistered service, for several default
            // registrations, or for a service registered only under a key. Here the last
            // registration of the type wins, keyed or not, and only a missing type throws, as
            // InvalidOperationException.
            var registration = _registrations.LastOrDefault(r => r.ServiceType == serviceType)
                ?? throw new InvalidOperationException($"Unable to resolve {serviceType.FullName}: it is not registered.");
            return registration.Factory();
        }

        /// <summary>
        /// DryIoc by default requires a single public constructor, whereas this picks the widest
        /// constructor it can fill.
        /// </summary>
        private object Create(Type implementationType)
        {
            // The constructor with the most parameters that the registrations (or defaults) can fill.
            foreach (var ctor in implementationType.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                if (!parameters.All(p => p.HasDefaultValue || _registrations.Any(r => r.ServiceType == p.ParameterType)))
                    continue;
                var args = parameters.Select(p => _registrations.Any(r => r.ServiceType == p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                var instance = ctor.Invoke(args);
                if (instance is IDisposable disposable)
                    lock (_gate) _created.Add(disposable);
                return instance;
            }
            throw new InvalidOperationException($"Unable to resolve {implementationType.FullName}: no constructor can be filled.");
        }

        public void Dispose()
        {
            IDisposable[] created;
            lock (_gate)
            {
                created = _created.ToArray();
                _created.Clear();
            }
            foreach (var disposable in created.Reverse())
                disposable.Dispose();
        }
    }

    public static class Registrator
    {
        public static void Register<TService, TImplementation>(this IContainer container, IReuse? reuse = null, object? made = null, object? setup = null, object? serviceKey = null)
            where TImplementation : TService =>
            container.Register(typeof(TService), typeof(TImplementation), reuse!, serviceKey!);

        public static void Register<TImplementation>(this IContainer container, IReuse? reuse = null) =>
            container.Register(typeof(TImplementation), typeof(TImplementation), reuse!, null!);

        public static void RegisterInstance<TService>(this IContainer container, TService instance) =>
            container.RegisterInstance(typeof(TService), instance!);
    }
}

namespace DryIoc.ImTools
{
    public static class ArrayTools
    {
        public static T? FindFirst<T>(this IEnumerable<T>? source, Func<T, bool> predicate) =>
            source == null ? default : source.FirstOrDefault(predicate);
    }
}

namespace Splat.DryIoc
{
    using global::DryIoc;

    public static class SplatDryIocExtensions
    {
        /// <summary>Hands every registration on to Splat's resolver: unkeyed for GetService/GetServices,
        /// and under its key as the contract for keyed lookups.</summary>
        public static void UseDryIocDependencyResolver(this IContainer container)
        {
            if (container is not Container owned)
                throw new ArgumentException("Only the stand-in container can be handed on.", nameof(container));
            // Registrations are copied into Splat once, so later ones never reach it, whereas
            // Splat.DryIoc makes Splat resolve through the container itself.
            var locator = AppLocator.CurrentMutable;
            foreach (var registration in owned.Registrations)
            {
                var factory = registration.Factory;
                locator.Register(() => factory(), registration.ServiceType);
                if (registration.ServiceKey is string key)
                    locator.Register(() => factory(), registration.ServiceType, key);
            }
        }
    }
}

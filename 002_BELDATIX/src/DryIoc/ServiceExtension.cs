namespace DryIoc
{
    internal static class ServiceExtension
    {
        /// <summary>Registers the interface to class mapping service to dependency registration.</summary>
        /// <typeparam name="TInterface">Service interface for mapping interface to actual resolving service instance.</typeparam>
        /// <typeparam name="TService">Service implementation type. Its name is used as the service key.</typeparam>
        /// <param name="container">Dependency resolution container.</param>
        /// <param name="r">Reuse.</param>
        public static void Register<TInterface, TService>(this global::DryIoc.IContainer container, global::DryIoc.IReuse r) where TService : class, TInterface
        {
            // Keying by the implementation type name lets several implementations share one
            // interface and still be picked out singly. Registering the same implementation twice
            // under one key is left to the container's own duplicate rules.
            container.Register<TInterface, TService>(r, null, null, serviceKey: typeof(TService).Name);
        }
    }
}

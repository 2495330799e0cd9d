namespace Splat
{
    /// <summary>
    /// Lookup half of the keyed registration: contracts here must match the DryIoc service keys,
    /// which are implementation type names.
    /// </summary>
    internal static class ServiceExtension
    {
        /// <summary>Resolves an instance of the specified type from the container.</summary>
        /// <typeparam name="TInterface">The type of the service to resolve. Usually an interface or abstract base class.</typeparam>
        /// <typeparam name="TService">The implementation type whose name is used as the contract.</typeparam>
        /// <param name="resolver">Service locator.</param>
        /// <returns>An instance of the service type.</returns>
        public static TService GetRequiredService<TInterface, TService>(this global::Splat.IReadonlyDependencyResolver resolver) where TService : class, TInterface => (resolver.GetService<TInterface>(typeof(TService).Name) as TService) ?? throw new global::System.InvalidOperationException($"Service ({typeof(TService).FullName}) not registered.");
    }
}

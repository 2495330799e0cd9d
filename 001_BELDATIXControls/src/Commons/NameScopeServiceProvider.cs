using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// Hands a template's name scope, and the controls assembly as base URI, to markup extensions
    /// and controls used from code, so bindings made there can find elements by name (Avalonia 12
    /// sets a binding's name scope only through its markup extension) and icons can resolve their
    /// paths.
    /// </summary>
    internal sealed class NameScopeServiceProvider(INameScope nameScope) : IServiceProvider, IUriContext
    {
        public Uri BaseUri { get; set; } = new("avares://BELDATIX.Controls/");

        public object? GetService(Type serviceType)
        {
            if (serviceType == typeof(INameScope))
                return nameScope;
            if (serviceType == typeof(IUriContext))
                return this;
            return null;
        }
    }
}

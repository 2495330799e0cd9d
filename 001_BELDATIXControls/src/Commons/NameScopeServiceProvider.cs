using System;
using Avalonia.Controls;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// Hands a template's name scope to markup extensions used from code, so bindings made there
    /// can find elements by name (Avalonia 12 sets a binding's name scope only through its
    /// markup extension).
    /// </summary>
    internal sealed class NameScopeServiceProvider(INameScope nameScope) : IServiceProvider
    {
        public object? GetService(Type serviceType) => serviceType == typeof(INameScope) ? nameScope : null;
    }
}

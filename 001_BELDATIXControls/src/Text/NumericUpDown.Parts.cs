using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Text;

/// <summary>
/// Joins the spin box's pieces: the spinner template built by ButtonSpinnerTemplateBuilder.Build and the
/// context object its builder reads the template's name scope and the target of each resource
/// lookup from.
/// </summary>
public partial class NumericUpDown
{
    private static Control BuildButtonSpinnerTemplate(ButtonSpinner spinner, INameScope scope) =>
        (Control)ButtonSpinnerTemplateBuilder.Build(new NameScopeServiceProvider(scope));

    private partial class ButtonSpinnerTemplateBuilder
    {
        private static BuildContext CreateContext(IServiceProvider parent) => new(parent);

        /// <summary>
        /// Service provider for the builder: the template's name scope, the property a resource
        /// is being looked up for, the base URI of its icons, and the parent provider for everything
        /// else.
        /// </summary>
        private sealed class BuildContext(IServiceProvider parent) : IServiceProvider, IProvideValueTarget, IUriContext
        {
            public INameScope AvaloniaNameScope { get; } = (INameScope?)parent.GetService(typeof(INameScope)) ?? new NameScope();

            public AvaloniaProperty? ProvideTargetProperty { get; set; }

            public object TargetObject => null!;

            public object TargetProperty => ProvideTargetProperty!;

            public Uri BaseUri { get; set; } = new("avares://BELDATIX.Controls/Text/NumericUpDown.axaml");

            public object? GetService(Type serviceType)
            {
                if (serviceType == typeof(INameScope))
                    return AvaloniaNameScope;
                if (serviceType == typeof(IProvideValueTarget) || serviceType == typeof(IUriContext))
                    return this;
                return parent.GetService(serviceType);
            }
        }
    }
}

/*
 * Avalonia user control for the clutch actuation-point calibration screen. Its constructor loads
 * the control's markup-defined content and then switches on the auto-IsActive setting of
 * ViewModelActivationBehavior for the new instance. This part of the class has no other members.
 */
namespace BELDATIX.Views.Calibration.ClutchTachi;

using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Automation.Peers;
using Avalonia.Automation.Provider;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Automation.Peers;
using Avalonia.Controls.Chrome;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Primitives.PopupPositioning;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Data.Core;
using Avalonia.Data.Core.Plugins;
using Avalonia.Input;
using Avalonia.Input.GestureRecognizers;
using Avalonia.Input.TextInput;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Transformation;
using Avalonia.Platform;
using Avalonia.Reactive;
using Avalonia.Rendering;
using Avalonia.Rendering.Composition;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Styling;
using BELDATIX.Common.Views;
using BELDATIX.Controls;
using BELDATIX.Controls.Composed.General;
using BELDATIX.Controls.Converters;

public partial class CalibrationActuationPointView : UserControl
{
    /// <summary>
    /// Sets the control up in two steps: build the visual content first, then register the
    /// activation setting on the finished instance.
    /// </summary>
    public CalibrationActuationPointView()
    {
        // Loads the XAML content for this control, so its child elements exist before any later
        // setup.
        InitializeComponent();
        // Turns on the auto-IsActive option from ViewModelActivationBehavior for this control,
        // with the value true.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
    
}

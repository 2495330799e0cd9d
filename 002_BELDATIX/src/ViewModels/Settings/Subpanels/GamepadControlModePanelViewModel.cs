/*
 * Holds the gamepad control-mode panel's width and height as observable properties, defaulting to
 * 304 by 246.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Commons;
using BELDATIX.Messages;
using Serilog;

namespace BELDATIX.ViewModels.Settings.Subpanels;
public partial class GamepadControlModePanelViewModel : ObservableRecipient
{
    [ObservableProperty] private double _width = 304;
    [ObservableProperty] private double _height = 246;

    /// <summary>
    /// Sets both sizes through the generated setters, so change notifications fire for any value
    /// that differs from the defaults.
    /// </summary>
    public static GamepadControlModePanelViewModel Create(double width, double height)
    {
        return new GamepadControlModePanelViewModel()
        {
            Width = width,
            Height = height
        };
    }
}

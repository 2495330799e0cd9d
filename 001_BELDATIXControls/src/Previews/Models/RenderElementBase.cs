/*
 * Base class of observable properties shared by rendered preview elements: placement and size,
 * visibility and active flags, optional path or SVG geometry, fill colour and optional scale.
 */
using Avalonia;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models;

public abstract partial class RenderElementBase : ObservableObject
{
    [ObservableProperty] private object? _context;                
    [ObservableProperty] private Point _startPosition;           
    [ObservableProperty] private Size _size;
    
    /// <summary>
    /// Elements start out visible, while the active flag starts out false.
    /// </summary>
    [ObservableProperty] private bool _isVisible = true;
    [ObservableProperty] private bool _isActive;
    
    [ObservableProperty] private string? _geometryPath;
    [ObservableProperty] private double? _geometryPathRotation;
    
    [ObservableProperty] private string? _geometrySvg;
    
    // 颜色渲染
    [ObservableProperty] private Color _fillColor = Avalonia.Media.Colors.Transparent;
    
    // render scale
    [ObservableProperty] private double? _scale;
}

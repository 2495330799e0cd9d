/*
 * Shows a KeyElement as a pill-shaped templated control that displays either an SVG icon or a text
 * label and exposes the key's state flags as pseudo-classes. A newly assigned Key is picked up in
 * OnPropertyChanged. While the control is loaded, it listens to the key's PropertyChanged event
 * and refreshes the pseudo-classes, the content and the tip whenever a relevant key property
 * changes. OnLoaded and OnUnloaded attach and detach that listener. The displayed content depends
 * on the template parts that OnApplyTemplate caches.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using BELDATIX.Controls.Previews.Models;
using System;
using System.ComponentModel;

namespace BELDATIX.Controls.Previews.ClutchTachi;

public partial class Button : TemplatedControl
{
    public static readonly StyledProperty<KeyElement> KeyProperty =
        AvaloniaProperty.Register<Button, KeyElement>(nameof(Key));

    public KeyElement Key
    {
        get => GetValue(KeyProperty);
        set => SetValue(KeyProperty, value);
    }

    /// <summary>
    /// Set by UpdateTip: localized text when the key is both active and selected, otherwise null.
    /// </summary>
    public static readonly StyledProperty<string> TipProperty =
        AvaloniaProperty.Register<Button, string>(nameof(Tip));

    public string Tip
    {
        get => GetValue(TipProperty);
        set => SetValue(TipProperty, value);
    }

    public static readonly StyledProperty<string> IconSourceProperty =
        AvaloniaProperty.Register<Button, string>(nameof(IconSource));

    public string IconSource
    {
        get => GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public Button()
    {
        InitializeComponent();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // Any exception thrown while handling a change is caught and ignored, so later steps for
        // that change are skipped silently.
        try
        {
            if (change.Property == BoundsProperty)
            {
                // A radius of half the height rounds the ends fully, so a height of 40 gives a
                // radius of 20; a zero height is skipped.
                if (this.Bounds.Height > 0)
                    this.CornerRadius = new CornerRadius(this.Bounds.Height / 2.0);
            }

            // Pseudo-classes are set here for the new key; its PropertyChanged handler is attached
            // here when the control is already loaded, otherwise in OnLoaded.
            if (change.Property == KeyProperty)
            {
                var oldKey = change.GetOldValue<KeyElement>();
                // Detaching from the replaced key stops it from updating this control.
                if (oldKey != null)
                {
                    oldKey.PropertyChanged -= Key_PropertyChanged;
                }

                if (Key != null)
                {
                    PseudoClasses.Set(":keydisabled", Key.IsDisable);
                    PseudoClasses.Set(":inaccessible", Key.IsInaccessible);
                    PseudoClasses.Set(":actived", Key.IsActive);
                    PseudoClasses.Set(":selected", Key.IsSelected);
                    // If the control is not loaded yet, OnLoaded subscribes instead, so the
                    // handler is attached only once.
                    if (IsLoaded)
                    {
                        Key.PropertyChanged += Key_PropertyChanged;
                    }
                }
                // These calls also run for a null key, which leaves the icon shown with a null
                // path and clears the tip.
                UpdateIconAndText();
                UpdateTip();
            }
        }
        catch (Exception)
        {
        }
    }
    protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);

        if (Key != null)
        {
            Key.PropertyChanged += Key_PropertyChanged;
        }
    }
    protected override void OnUnloaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        // Detaching here ends the subscription that OnLoaded or OnPropertyChanged made while the
        // control was loaded.
        if (Key != null)
        {
            Key.PropertyChanged -= Key_PropertyChanged;
        }

        base.OnUnloaded(e);
    }
    private void Key_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Ignores late events from a key that is no longer this control's Key.
        if (sender != Key) return;
        if(e.PropertyName == nameof(KeyElement.IconPath) || e.PropertyName == nameof(KeyElement.DisplayName))
            UpdateIconAndText();

        if(e.PropertyName == nameof(KeyElement.IsDisable))
        {
            PseudoClasses.Set(":keydisabled", Key.IsDisable);
            UpdateIconAndText();
        }

        if (e.PropertyName == nameof(KeyElement.IsActive))
        {
            PseudoClasses.Set(":actived", Key.IsActive);
            UpdateTip();
        }
        if (e.PropertyName == nameof(KeyElement.IsSelected))
        {
            PseudoClasses.Set(":selected", Key.IsSelected);
            UpdateIconAndText();
            UpdateTip();
        }

        if (e.PropertyName == nameof(KeyElement.IsInaccessible))
        {
            PseudoClasses.Set(":inaccessible", Key.IsInaccessible);
            UpdateIconAndText();
        }
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        // Both fields stay null until the template is applied, and UpdateIconAndText returns early
        // until PART_Icon is found.
        _PART_Icon = e.NameScope.Find<Avalonia.Svg.Svg>("PART_Icon");
        _PART_Text = e.NameScope.Find<TextBlock>("PART_Text");
        UpdateIconAndText();
    }

    private Avalonia.Svg.Svg _PART_Icon;
    private TextBlock _PART_Text;
    void UpdateIconAndText()
    {
        // Content is chosen in this order: a selected key always shows its icon; a non-empty
        // DisplayName with an empty IconPath shows text; every other case, including a null key,
        // shows the icon. For example, DisplayName "A" with no IconPath shows "A", but the same
        // key with an IconPath shows the icon.
        if (_PART_Icon == null) return;

        if (Key?.IsSelected ?? false)
        {
            _PART_Text.IsVisible = false;
            _PART_Icon.IsVisible = true;
            _PART_Icon.Path = Key.IconPath;
            return;
        }

        if(!string.IsNullOrEmpty(Key?.DisplayName))
        {
            if (string.IsNullOrEmpty(Key?.IconPath))
            {
                _PART_Text.Text = Key.DisplayName;
                _PART_Text.IsVisible = true;
                _PART_Icon.IsVisible = false;
                return;
            }
                
        }
        _PART_Text.IsVisible = false;
        _PART_Icon.IsVisible = true;
        _PART_Icon.Path = Key?.IconPath;
    }

    void UpdateTip()
    {
        // The tip appears only when the key is both active and selected; every other combination
        // clears it.
        if (Key?.IsActive ?? false)
        {
            if ( Key?.IsSelected ?? false)
            {
                Tip = Localizable.Localizer.Get("Preview_Button_Tip");
                return;
            }
        }
        Tip = null;
    }
}

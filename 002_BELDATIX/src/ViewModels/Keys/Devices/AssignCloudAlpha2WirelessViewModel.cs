/*
 * Drives the key-assignment panel for one device, identified by BaseId. It offers a fixed colour
 * palette and a category of assignable keys, filters those keys by search text, and sends a
 * KeyAssignmentMessage when a key is picked. While active, it listens under the BaseId token for
 * KeySelectMessage, tracks the selected KeyElement, and keeps Color and that element's FillColor
 * in step in both directions. The _isChangingFillColor flag stops each write from echoing back.
 */
using System.Collections.ObjectModel;
using Avalonia.Threading;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using System.ComponentModel;
using BELDATIX.Assets.Languages;

// ReSharper disable UseObjectOrCollectionInitializer
// ReSharper disable CollectionNeverUpdated.Global

namespace BELDATIX.ViewModels.Keys.Devices
{
    public partial class AssignCloudAlpha2WirelessViewModel : ObservableRecipient
    {
        /// <summary>
        /// Token for every message this view model sends or registers for. OnActivated and
        /// OnDeactivated both read it, so it must be set before activation and must not change
        /// while active.
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;

        /// <summary>
        /// Each change runs OnSearchTextChanged, which re-filters the keys and resets which
        /// categories are expanded.
        /// </summary>
        [ObservableProperty]
        private string _searchText;

        [ObservableProperty]
        private ColorItem _color;

        [ObservableProperty]
        private ObservableCollection<ColorItem> _paletteColors = new()
        {
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(255, 0, 0),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(255, 102, 0),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(247, 181, 0),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(109, 212, 0),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(68, 215, 182),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(50, 197, 255),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(0, 145, 255),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(98, 54, 255),
                }
            }),
            new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop>()
            {
                new()
                {
                    Color = Avalonia.Media.Color.FromRgb(182, 32, 224),
                }
            }),
        };

        /// <summary>
        /// Entries are typed as object, and only UnifiedKey entries take part in search filtering
        /// and selection.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<KeysCategoryItem> _categories = new()
        {
            new KeysCategoryItem()
            {
                Name = Resources.BaseStationFunctions,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-key-dac.svg",
                DisplayKeyCodes = new ObservableCollection<object>()
                {
                    new UnifiedKey(MediaDACDestinationKeyCode.Microphone_Mute),
                    new UnifiedKey(MediaDACDestinationKeyCode.Playback_Volume_Up),
                    new UnifiedKey(MediaDACDestinationKeyCode.Playback_Volume_Down),
                    new UnifiedKey(MediaDACDestinationKeyCode.Bluetooth_Play_Pause),
                    new UnifiedKey(MediaDACDestinationKeyCode.EQ_Switch_Preset_1),
                    new UnifiedKey(ConsumerKeyCode.MediaPlay),
                }
            },
            
        };

        [RelayCommand]
        public void CategoryItemClick(KeysCategoryItem item)
        {
            item.IsExpand = !item.IsExpand;
        }

        [RelayCommand]
        public void KeyCodeSelected(object target)
        {
            if (target is UnifiedKey key)
            {
                // Only recipients registered for KeyAssignmentMessage under this BaseId receive
                // the chosen key. Entries that are not UnifiedKey send nothing.
                WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(key), this.BaseId);
            }
        }

        public AssignCloudAlpha2WirelessViewModel()
        {
            
        }


        /// <summary>
        /// BaseId is set here, before any activation, so the registration in OnActivated uses the
        /// right token.
        /// </summary>
        public static AssignCloudAlpha2WirelessViewModel Create(ulong baseId)
        {
            return new AssignCloudAlpha2WirelessViewModel()
            {
                BaseId = baseId,
            };
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            WeakReferenceMessenger.Default.Register<KeySelectMessage, ulong>(this, BaseId,
                (receipt, message) =>
                {
                    // Invoke runs the update on the UI thread and waits for it, since the handler
                    // changes a bound property and subscribes to an element's events.
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        // Detaching from the previous key first ensures that only the current
                        // key's changes flow into Color.
                        if (_keyElement != null)
                        {
                            _keyElement.PropertyChanged -= Key_OnPropertyChanged;
                        }
                        
                        _keyElement = message.Key;
                        
                        _keyElement.PropertyChanged += Key_OnPropertyChanged;
                        
                        RenderElementBase key = _keyElement;
                        // Setting Color runs OnColorChanging. When a previous Color exists, it
                        // writes the new Color's SolidColor to this key under the guard flag, so
                        // no echo loop starts.
                        var color = new ColorItem(key.FillColor);
                        Color = color;
                    });
                });
        }

        private KeyElement? _keyElement;
        
        /// <summary>
        /// True only while OnColorChanging writes FillColor, so the PropertyChanged it raises is
        /// not turned into another Color update.
        /// </summary>
        private bool _isChangingFillColor = false;
        private void Key_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only FillColor changes that did not come from this view model rebuild Color. All
            // other property changes are ignored.
            if (e.PropertyName == nameof(RenderElementBase.FillColor) && !_isChangingFillColor)
            {
                Color = new ColorItem(_keyElement.FillColor);
            }
        }

        protected override void OnDeactivated()
        {
            WeakReferenceMessenger.Default.Unregister<KeySelectMessage, ulong>(this, BaseId);
            
            base.OnDeactivated();
            
            if (_keyElement != null)
            {
                _keyElement.PropertyChanged -= Key_OnPropertyChanged;
            }
            
            _keyElement = null;
            
            // Clearing Color passes null as newValue, so nothing is written to a key. The first
            // Color set after the next selection then starts from null and also skips the
            // write-back.
            Color = null;
        }

        partial void OnSearchTextChanged(string? value)
        {
            // An empty or null search shows every key and collapses every category, because
            // isExpand is never set in that branch.
            var isVisibility = !string.IsNullOrEmpty(value);

            foreach (var item in this.Categories)
            {
                bool isExpand = false;
                foreach (var displayKey in item.DisplayKeyCodes)
                {
                    if (displayKey is not UnifiedKey key)
                    {
                        continue;
                    }

                    if (isVisibility)
                    {
                        // This is a case-insensitive substring test on key.Target's text; for
                        // example, "UP" matches text containing "Up". If the text is null, the key
                        // is hidden.
                        key.IsVisibility = key.Target.ToString()?.Contains(value, StringComparison.OrdinalIgnoreCase) ?? false;
                        
                        if (isExpand == false && key.IsVisibility)
                        {
                            isExpand = true;
                        }
                    }
                    else
                    {
                        key.IsVisibility = true;
                    }
                }
                
                // A category is expanded only if at least one of its keys matched. This replaces
                // any state set by CategoryItemClick.
                item.IsExpand = isExpand;
            }
        }

        partial void OnColorChanging(ColorItem? oldValue, ColorItem? newValue)
        {
            // The write-back is skipped when either value is null or no key is selected, which
            // covers deactivation and the first Color set after it.
            if (oldValue != null && newValue != null && _keyElement != null)
            {
                _isChangingFillColor = true;
                _keyElement.FillColor = newValue.SolidColor;
                _isChangingFillColor = false;
            }
        }
    }
}

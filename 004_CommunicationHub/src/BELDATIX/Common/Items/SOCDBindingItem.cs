/*
 * Bindable pairing of two optional physical keys with an SOCDBehaviour, which defaults to Neutral.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Input;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Common.Items;

public partial class SOCDBindingItem : ObservableObject
{
    [ObservableProperty] private SOCDBehaviour _behaviour = SOCDBehaviour.Neutral;

    [ObservableProperty] private PhysicalKey? _key1;

    [ObservableProperty] private PhysicalKey? _key2;

    /// <summary>
    /// Starts true for every instance; nothing here sets it to false.
    /// </summary>
    [ObservableProperty] private bool _isNew = true;
}

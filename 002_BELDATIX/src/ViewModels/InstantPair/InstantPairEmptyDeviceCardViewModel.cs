/*
 * Holds the data for one placeholder card shown while no instant-pair device is connected: a name,
 * an icon path, a card width and a read-only list of numbered instruction steps. In the designer
 * it fills itself with sample headset values.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.ViewModels.InstantPair;

public partial class InstantPairEmptyDeviceCardViewModel : ObservableObject
{
    [ObservableProperty]
    private string _deviceName;

    [ObservableProperty]
    private string _deviceIconPath;

    /// <summary>
    /// Set only in an object initializer or in the constructor; the manager passes the tuple's step
    /// array.
    /// </summary>
    public IEnumerable<InstantPairDeviceManagerViewModel.InstructionStep>? InstructionSteps { get; init; }

    /// <summary>
    /// Stays at 225 unless it is changed; the manager never sets it when building these cards.
    /// </summary>
    [ObservableProperty]
    private double _cardWidth = 225;

    /// <summary>
    /// At run time the name and icon path start as null until the initializer sets them.
    /// </summary>
    public InstantPairEmptyDeviceCardViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            DeviceName = "Headsets";
            DeviceIconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg";
            CardWidth = 342;
            InstructionSteps =
            [
                new InstantPairDeviceManagerViewModel.InstructionStep { Number = "1.", Text = "Turn off your headset." },
                new InstantPairDeviceManagerViewModel.InstructionStep { Number = "2.", Text = "Press and hold the power button for 10 seconds until the LED light turns white and starts quickly blinking." },
                new InstantPairDeviceManagerViewModel.InstructionStep { Number = "3.", Text = "You did it! You're in 2.4 pairing mode!" }
            ];
        }
    }
}

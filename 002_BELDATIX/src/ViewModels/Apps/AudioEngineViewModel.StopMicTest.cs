/*
 * Sends a stop-microphone-test request for the given device key through the shared weak-reference
 * messenger when the command runs.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Controls.Navigation;
using BELDATIX.Messages;

namespace BELDATIX.ViewModels.Apps
{
    public partial class AudioEngineViewModel : ObservableRecipient
    {
        [RelayCommand]
        public async Task MicrophoneTestButtonClick(string deviceKey)
        {
            var response = WeakReferenceMessenger.Default.Send(new SoundDeviceMessage(deviceKey, null, EvergreenSoundDeviceMessage.StopMicTest));
            // A request that no recipient answered ends the command here.
            if (response.HasReceivedResponse == false)
            {
                return;
            }
        }
    }
}

/*
 * The Pro configuration limited to 1 kHz polling, with or without the dongle, through either
 * interface.
 */
using System.Collections.ObjectModel;
using CommunicationHub;
namespace BELDATIX.Configurations.Mouses;

class PulsefireHaste2ProInstantPairConfiguration:PulsefireHaste2ProConfiguration
{
    public override ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
    {
        return [UniversalPollingRate.Rate1KHz];
    }
}

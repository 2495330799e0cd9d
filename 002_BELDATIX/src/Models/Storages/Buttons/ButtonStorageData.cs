/*
 * Device storage for buttons that meets IStorage but keeps no data; Init does nothing.
 */
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Buttons
{
    public class ButtonStorageData : IStorage
    {
        public void Init(DeviceInformation deviceInfo)
        {
        }
    }
}

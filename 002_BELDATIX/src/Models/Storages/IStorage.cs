/*
 * Contract for a storage object that must be initialised from a device's information.
 */
using BELDATIX.Common.Device;
using System.Text.Json;
using System.Text.Json.Serialization;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages;

public interface IStorage
{
    void Init(DeviceInformation deviceInfo);
}

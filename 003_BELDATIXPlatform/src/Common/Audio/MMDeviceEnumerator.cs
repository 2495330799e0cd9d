using System.Runtime.InteropServices;

namespace BELDATIX.Platform.Common.Audio
{
    /// <summary>
    /// Lists the active Core Audio endpoints and passes endpoint changes to an
    /// <see cref="IMMNotificationClient"/>. Core Audio exists only on Windows; elsewhere there is no
    /// endpoint and no notification.
    /// </summary>
    public class MMDeviceEnumerator : IDisposable
    {
        private const int DEVICE_STATE_ACTIVE = 0x1;

        private readonly IMMDeviceEnumerator? _enumerator;

        public MMDeviceEnumerator()
        {
            if (OperatingSystem.IsWindows())
            {
                _enumerator = (IMMDeviceEnumerator)new MMDeviceEnumeratorComObject();
            }
        }

        public List<MMDevice> GetAudioDevices(AudioDeviceDataFlow dataFlow)
        {
            var devices = new List<MMDevice>();
            if (_enumerator == null)
                return devices;

            IMMDeviceCollection collection = _enumerator.EnumAudioEndpoints(dataFlow, DEVICE_STATE_ACTIVE);
            for (int i = 0; i < collection.GetCount(); i++)
            {
                devices.Add(new MMDevice(collection.Item(i)));
            }
            Marshal.ReleaseComObject(collection);
            return devices;
        }

        /// <summary>
        /// Throws ArgumentException for a malformed id and COMException when no such endpoint exists.
        /// </summary>
        public MMDevice? GetAudioDevice(string id)
        {
            return _enumerator == null ? null : new MMDevice(_enumerator.GetDevice(id));
        }

        public List<string> EnumAudioEndpointIds(AudioDeviceDataFlow dataFlow)
        {
            var ids = new List<string>();
            if (_enumerator == null)
                return ids;

            IMMDeviceCollection collection = _enumerator.EnumAudioEndpoints(dataFlow, DEVICE_STATE_ACTIVE);
            for (int i = 0; i < collection.GetCount(); i++)
            {
                IMMDevice device = collection.Item(i);
                ids.Add(device.GetId());
                Marshal.ReleaseComObject(device);
            }
            Marshal.ReleaseComObject(collection);
            return ids;
        }

        public void RegisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            _enumerator?.RegisterEndpointNotificationCallback(client);
        }

        public void UnregisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            _enumerator?.UnregisterEndpointNotificationCallback(client);
        }

        public void Dispose()
        {
            if (_enumerator != null)
            {
                Marshal.ReleaseComObject(_enumerator);
            }
        }
    }
}

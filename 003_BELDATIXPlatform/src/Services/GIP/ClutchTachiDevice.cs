using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.Platform.Services.Gamepad.Effects;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Platform.Services.GIP
{
    /// <summary>
    /// One Clutch Tachi gamepad on the XboxGIP driver: builds its vendor requests and reads its
    /// replies into <see cref="Profile"/>.
    /// <br/> A request is a GIP frame (command, flags, sequence, payload length, payload) whose payload
    /// starts with the report id, the sub-command and the profile id, followed by the values. A reply
    /// comes back as GIP_READ_REPLY with the same payload layout after the 20-byte header.
    /// </summary>
    public class ClutchTachiDevice
    {
        /// <summary>
        /// BuildXGIPCommand reads at least this many bytes of a request.
        /// </summary>
        private const int MIN_REQUEST_SIZE = 64;
        private const int GIP_FRAME_HEADER_SIZE = 4;
        private const int PAYLOAD_HEADER_SIZE = 3;
        private const byte VENDOR_REPORT_ID = 0xB0;

        private const byte GET_DEVICE_INFO = 0x01;
        private const byte SWITCH_PROFILE = 0x02;
        private const byte SET_BRIGHTNESS = 0x03;
        private const byte GET_BRIGHTNESS = 0x04;
        private const byte SET_EFFECT = 0x05;
        private const byte GET_EFFECT = 0x06;
        private const byte SET_REMAPPABLE_BUTTON = 0x07;
        private const byte GET_REMAPPABLE_BUTTON = 0x08;
        private const byte SET_TRIGGER_BUTTON = 0x09;
        private const byte GET_TRIGGER_BUTTON = 0x0A;
        private const byte SET_SOCD = 0x0B;
        private const byte GET_SOCD = 0x0C;

        /// <summary>
        /// Bytes per key in the trigger button payload: key, flags, actuation point, press, release.
        /// </summary>
        private const int TRIGGER_KEY_SIZE = 5;
        /// <summary>
        /// Distances travel as tenths of a millimetre.
        /// </summary>
        private const double DISTANCE_UNIT = 10.0;

        private DeviceInformation? _information;

        public ulong DeviceId { get; set; }
        public byte Sequence { get; set; }
        public ushort VID { get; set; }
        public ushort PID { get; set; }
        public GIPDeviceProfile Profile { get; } = new();

        protected virtual bool IsVirtualDevice => false;

        /// <summary>
        /// Built on first use, once the ids are known.
        /// </summary>
        public DeviceInformation Information => _information ??= new DeviceInformation(
            DeviceId, VID, PID, ProductCategory.Gamepad, Products.ClutchTachi, default(CountryCode), default(SKUColor),
            [ConfigFeature.Lights, ConfigFeature.Buttons, ConfigFeature.Calibration, ConfigFeature.Settings],
            IsVirtualDevice);

        private byte[] CreateCommand(byte subCommand, byte profileId, params byte[] values)
        {
            int payloadLength = PAYLOAD_HEADER_SIZE + values.Length;
            byte[] request = new byte[Math.Max(MIN_REQUEST_SIZE, GIP_FRAME_HEADER_SIZE + payloadLength)];
            request[0] = (byte)GIPCommandId.GIP_VENDOR_REQUEST;
            request[2] = Sequence;
            request[3] = (byte)payloadLength;
            request[4] = VENDOR_REPORT_ID;
            request[5] = subCommand;
            request[6] = profileId;
            values.CopyTo(request, GIP_FRAME_HEADER_SIZE + PAYLOAD_HEADER_SIZE);
            return request;
        }

        public byte[] CreateGetDeviceInfoCommand() => CreateCommand(GET_DEVICE_INFO, Profile.ProfileId);

        public byte[] CreateSwitchProfileCommand(byte profileId) => CreateCommand(SWITCH_PROFILE, profileId);

        public byte[] CreateChangeBrightnessCommand(byte brightness) => CreateCommand(SET_BRIGHTNESS, Profile.ProfileId, brightness);

        public byte[] CreateGetBrightnessCommand(byte profileId) => CreateCommand(GET_BRIGHTNESS, profileId);

        /// <summary>
        /// Mode, speed, colour type, direction, then the three colours as RGB. Null when there is no
        /// effect.
        /// </summary>
        public byte[]? CreateEffectCommand(GIPLightEffect effect)
        {
            if (effect == null)
                return null;

            var values = new List<byte> { (byte)effect.Mode, effect.Speed, (byte)effect.ColorType, (byte)effect.Direction };
            foreach (var color in effect.Colors)
            {
                values.Add(color.R);
                values.Add(color.G);
                values.Add(color.B);
            }
            return CreateCommand(SET_EFFECT, Profile.ProfileId, values.ToArray());
        }

        public byte[] CreateGetEffectCommand(byte profileId) => CreateCommand(GET_EFFECT, profileId);

        /// <summary>
        /// A count, then source and destination per key; a null destination is sent as the source
        /// itself, which removes the mapping.
        /// </summary>
        public byte[] CreateSetRemappableButtonCommand(byte profileId, Dictionary<GamePadDestinationKeyCode, GamePadDestinationKeyCode?> map)
        {
            var values = new List<byte> { (byte)map.Count };
            foreach (var (source, destination) in map)
            {
                values.Add((byte)source);
                values.Add((byte)(destination ?? source));
            }
            return CreateCommand(SET_REMAPPABLE_BUTTON, profileId, values.ToArray());
        }

        public byte[] CreateGetRemappableButtonCommand(byte profileId) => CreateCommand(GET_REMAPPABLE_BUTTON, profileId);

        /// <summary>
        /// A count, then per key its code, the rapid trigger flag, the actuation point and the rapid
        /// trigger press and release distances. Keys without a calibration are left out.
        /// </summary>
        public byte[] CreateSetTriggerButtonCommand(byte profileId, Dictionary<GamePadDestinationKeyCode, CalibrationKey> buttons)
        {
            var keys = buttons.Where(o => o.Value != null).ToList();
            var values = new List<byte> { (byte)keys.Count };
            foreach (var (key, calibration) in keys)
            {
                values.Add((byte)key);
                values.Add((byte)(calibration.RapidTriggerEnabled ? 1 : 0));
                values.Add(ToDistanceByte(calibration.ActuationPoint));
                values.Add(ToDistanceByte(calibration.RapidTriggerPress));
                values.Add(ToDistanceByte(calibration.RapidTriggerRelease));
            }
            return CreateCommand(SET_TRIGGER_BUTTON, profileId, values.ToArray());
        }

        public byte[] CreateGetTriggerButtonCommand(byte profileId) => CreateCommand(GET_TRIGGER_BUTTON, profileId);

        public byte[] CreateSetSOCDCommand(byte profileId, byte status) => CreateCommand(SET_SOCD, profileId, status);

        public byte[] CreateGetSOCDCommand(byte profileId) => CreateCommand(GET_SOCD, profileId);

        private static byte ToDistanceByte(double distance) => (byte)Math.Clamp(Math.Round(distance * DISTANCE_UNIT), 0, byte.MaxValue);

        /// <summary>
        /// Reads a GIP_READ_REPLY frame into the profile and tells the listeners of this device which
        /// part changed. The device information reply completes the handshake, announces the device
        /// and asks for the settings of its active profile.
        /// </summary>
        public void OnDataReceived(IGIPService service, byte[] data)
        {
            int payload = Constants.XGIP_HEADER_SIZE;
            if (data.Length < payload + PAYLOAD_HEADER_SIZE || data[payload] != VENDOR_REPORT_ID)
                return;

            byte subCommand = data[payload + 1];
            byte profileId = data[payload + 2];
            int offset = payload + PAYLOAD_HEADER_SIZE;

            switch (subCommand)
            {
                case GET_DEVICE_INFO:
                    Profile.ProfileId = profileId;
                    Profile.Version = BitConverter.ToUInt16(data, offset);
                    Publish(p => p.IsBasicInfoUpdated = true);
                    service.MarkHandshakeComplete();
                    service.NotifyDeviceReady(DeviceId);
                    service.GetDeviceInformation(DeviceId, profileId);
                    break;
                case SWITCH_PROFILE:
                    Profile.ProfileId = profileId;
                    Publish(p => p.IsBasicInfoUpdated = true);
                    service.GetDeviceInformation(DeviceId, profileId);
                    break;
                case SET_BRIGHTNESS:
                case GET_BRIGHTNESS:
                    Profile.Brightness = data[offset];
                    Publish(p => p.IsBrightnessUpdated = true);
                    break;
                case SET_EFFECT:
                case GET_EFFECT:
                    Profile.LightEffect = ReadEffect(data, offset);
                    Publish(p => p.IsLightEffectUpdated = true);
                    service.ApplyEffect(DeviceId, EffectBase.Create(Profile.LightEffect));
                    break;
                case SET_REMAPPABLE_BUTTON:
                case GET_REMAPPABLE_BUTTON:
                    Profile.RemappableButtonConfig.Clear();
                    for (int i = 0, at = offset + 1; i < data[offset]; i++, at += 2)
                    {
                        Profile.RemappableButtonConfig[(GamePadDestinationKeyCode)data[at]] = (GamePadDestinationKeyCode)data[at + 1];
                    }
                    Publish(p => p.IsRemappableButtonUpdated = true);
                    break;
                case SET_TRIGGER_BUTTON:
                case GET_TRIGGER_BUTTON:
                    for (int i = 0, at = offset + 1; i < data[offset]; i++, at += TRIGGER_KEY_SIZE)
                    {
                        var key = (GamePadDestinationKeyCode)data[at];
                        if (!Profile.RapidTriggerConfig.TryGetValue(key, out var calibration) || calibration == null)
                        {
                            calibration = new CalibrationKey();
                            Profile.RapidTriggerConfig[key] = calibration;
                        }
                        calibration.RapidTriggerEnabled = data[at + 1] != 0;
                        calibration.ActuationPoint = data[at + 2] / DISTANCE_UNIT;
                        calibration.RapidTriggerPress = data[at + 3] / DISTANCE_UNIT;
                        calibration.RapidTriggerRelease = data[at + 4] / DISTANCE_UNIT;
                    }
                    Publish(p => p.IsRapidTriggerConfigUpdated = true);
                    break;
                case SET_SOCD:
                case GET_SOCD:
                    Profile.SOCDStatus = (GIPSOCDStatus)data[offset];
                    Publish(p => p.IsBasicInfoUpdated = true);
                    break;
            }
        }

        private static GIPLightEffect ReadEffect(byte[] data, int offset)
        {
            var effect = new GIPLightEffect
            {
                Mode = (GIPLightEffectMode)data[offset],
                Speed = data[offset + 1],
                ColorType = (GIPLightColorType)data[offset + 2],
                Direction = (GIPLightEffectDirection)data[offset + 3],
            };
            for (int i = 0, at = offset + 4; i < effect.Colors.Length; i++, at += 3)
            {
                effect.Colors[i] = Color.FromRgb(data[at], data[at + 1], data[at + 2]);
            }
            return effect;
        }

        /// <summary>
        /// Sends the profile with the given part marked as changed; the marks are cleared afterwards
        /// because the same profile object stays with the device.
        /// </summary>
        private void Publish(Action<GIPDeviceProfile> markUpdated)
        {
            markUpdated(Profile);
            WeakReferenceMessenger.Default.Send(new ValueChangedMessage<GIPDeviceProfile>(Profile), DeviceId);
            Profile.IsBasicInfoUpdated = false;
            Profile.IsBrightnessUpdated = false;
            Profile.IsLightEffectUpdated = false;
            Profile.IsRemappableButtonUpdated = false;
            Profile.IsRapidTriggerConfigUpdated = false;
        }
    }

    /// <summary>
    /// A Clutch Tachi without hardware. Its requests are never sent, so its profile holds the
    /// defaults of the rapid trigger preset with every button on itself and a wave effect.
    /// </summary>
    public class VirtualClutchTachiDevice : ClutchTachiDevice
    {
        protected override bool IsVirtualDevice => true;

        public VirtualClutchTachiDevice(ulong deviceId, ushort vendorId, ushort productId)
        {
            DeviceId = deviceId;
            VID = vendorId;
            PID = productId;

            Profile.ProfileId = GIPDeviceProfile.PROFILE_ID_RT;
            Profile.LightEffect = new GIPLightEffect
            {
                Mode = GIPLightEffectMode.Wave,
                Speed = 66,
                ColorType = GIPLightColorType.Spectrum,
                Direction = GIPLightEffectDirection.Right,
            };
            foreach (var key in Enum.GetValues<GamePadDestinationKeyCode>().Where(o => o != GamePadDestinationKeyCode.Unknown))
            {
                Profile.RemappableButtonConfig[key] = key;
                Profile.RapidTriggerConfig[key] = new CalibrationKey { RapidTriggerEnabled = true, RapidTriggerPress = 1, RapidTriggerRelease = 1 };
            }
        }
    }
}

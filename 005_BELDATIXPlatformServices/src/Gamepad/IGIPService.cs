using CommunicationHub;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Platform.Services.Gamepad.Effects;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace BELDATIX.Platform.Services.Gamepad
{
    /// <summary>
    /// The values are sent to the device as bytes, so they must not be reordered.
    /// </summary>
    public enum GIPSOCDStatus : byte
    {
        Off,    // This must be 0
        Capcom,
        Legacy,
        SecondaryPriority
    }

    public enum GIPLightEffectMode : byte
    {
        Off,            // This must be 0x00
        Solid,          // This must be 0x01
        Breathe,
        Wave,
        ColorCycle,
        /// <summary>
        /// Frame marks per-key frame streaming driven by StartLightEngine.
        /// </summary>
        Frame   = 0x1F, // This must not change
    }

    public enum GIPLightEffectDirection : byte
    {
        None,           // This must be 0x00
        Left,           // This must be 0x01
        Right,
        Up,
        Down,
        CenterOut,
        CenterIn,
    }

    /// <summary>
    /// Color type of each key. Here is how each type works:
    /// <br/> - <see cref="None"/>: Turns off the individual key.
    /// <br/> - <see cref="Color1"/> & <see cref="Color2"/> & <see cref="Color3"/>: Normal user-defined colors. User selects value in range 1-254 inclusively for each of this color and can individually customize colors of keys to these colors.
    /// <br/> - <see cref="Spectrum"/>: Spectrum is a special color type that works like the spectrum effect (which can be seen in chroma or that custom user mode in power assets), but it is a static mode that continues the colors where the animation leaves off.
    /// <br/> - <see cref="Random"/>: Random is a special color type that changes color every time the device receives update regarding the lighting layout.
    /// </summary>
    public enum GIPLightColorType : byte
    {
        None = 0x00,    // This must be 0x00
        Color1 = 0x01,  // This must be 0x01
        Color2 = 0x02,
        Color3 = 0x03,
        Spectrum = 0xFE,// This must be 0xFE
        Random = 0xFF,  // This must be 0xFF
    }

    public interface IGIPService
    {
        /// <summary>
        /// These IDs identify gamepad arrival, removal and virtual-device messages. Every
        /// implementation and listener must use the same values.
        /// </summary>
        public const ulong GIP_ADDED_MESSAGE_ID = 0x000123456ABCDEF0;
        public const ulong GIP_REMOVED_MESSAGE_ID = 0x000123456ABCDEF1;
        public const ulong GIP_VIRTUAL_DEVICE = 0x0099887766554433;

        public const ushort HP_VID = 0x03F0;
        public const ushort CLUTCH_TACHI_PID = 0x08C1;

        public void Start();
        public void Stop();

        /// <summary>
        /// baseId identifies the device throughout. Each bool result reports whether the request
        /// was accepted.
        /// </summary>
        public bool SwitchProfile(ulong baseId, byte profileId);

        public bool ChangeBrightness(ulong baseId, byte brightness);
        public bool ApplyEffects(ulong baseId, GIPLightEffect effect);

        /// <summary>
        /// A null destination in the map removes the mapping for that source key.
        /// </summary>
        public bool RemapButtons(ulong baseId, Dictionary<GamePadDestinationKeyCode, GamePadDestinationKeyCode?> map);
        public bool ConfigureTriggerButtons(ulong baseId, Dictionary<GamePadDestinationKeyCode, CalibrationKey> buttons);
        public bool ChangeSOCDStatus(ulong baseId, GIPSOCDStatus status);

        /// <summary>
        /// StartLightEngine and StopLightEngine should be paired per device. Frame handlers receive
        /// the encoded frames while the engine runs.
        /// </summary>
        public bool StartLightEngine(ulong baseId, System.Collections.ObjectModel.ObservableCollection<LightElement> keys);
        public bool StopLightEngine(ulong baseId);
        public bool UpdateLightEngineBrightness(ulong baseId, byte brightness);

        /// <summary>
        /// Registers a frame handler that receives raw frame data bytes.
        /// </summary>
        /// <param name="handler">Action that receives byte[] frame data</param>
        /// <returns>True if registered successfully</returns>
        public bool RegisterFrameHandler(ulong baseId, Action<byte[]> handler);
        
        /// <summary>
        /// Unregisters a frame handler.
        /// </summary>
        /// <param name="handler">Same handler instance that was registered</param>
        /// <returns>True if unregistered successfully</returns>
        public bool UnregisterFrameHandler(ulong baseId, Action<byte[]> handler);

        /// <summary>
        /// Basic information is requested only after NotifyDeviceReady and MarkHandshakeComplete.
        /// </summary>
        void GetBasicDeviceInformation(ulong baseId);
        void GetDeviceInformation(ulong baseId, byte profileId);

        /// <summary>
        /// Marks the initialization handshake as complete, allowing normal data requests.
        /// </summary>
        void MarkHandshakeComplete();
        /// <summary>
        /// Notifies the service that a device is ready to receive basic information requests.
        /// </summary>
        /// <param name="baseId"></param>
        void NotifyDeviceReady(ulong baseId);

        void ApplyEffect(ulong baseId, EffectBase effect);

        GIPDeviceProfile GetCurrentDeviceProfile(ulong baseId);
    }
}

namespace CommunicationHub;

/// <summary>
/// Byte product categories; implicit values run from Keyboard 1 to Dongle3in1 12.
/// </summary>
public enum ProductCategory : byte
{
    Keyboard = 1,
    Mouse,
    Headset,
    Microphone,
    MousePad,
    Gamepad,
    StreamingDeck,
    Webcam,
    Monitor,
    AudioDAC,
    AudioMixer,
    Dongle3in1,
    Unknown = 255,
    /// <summary>
    /// Must stay explicit: after Unknown 255 an implicit value would be 256, beyond byte range.
    /// </summary>
    Dock = 13,
    AudioSpeaker = 14,
}

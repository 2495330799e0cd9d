namespace CommunicationHub;

/// <summary>
/// The high nibble picks the group and the low nibble the action. 0x1_ is playback, 0x2_
/// microphone, 0x3_ ChatMix, 0x4_ sidetone, 0x5_ EQ, 0x6_ lighting and 0x7_ Bluetooth. For example,
/// 33 = 0x21 is microphone volume up.
/// </summary>
public enum MediaDACDestinationKeyCode : byte
{
    Unknown   = 0,                // Unknown
    Playback_Volume_Setting_Page = 16,      // Playback Volume (Setting Page)
    Playback_Volume_Up = 17,         // Playback Volume (Up)
    Playback_Volume_Down = 18,         // Playback Volume (Down)
    Playback_Streaming_Mute = 19,         // Playback & Streaming (Mute)
    Microphone_Gain_Setting_Page = 32,       // Microphone Gain (Setting Page)
    Microphone_Volume_Up = 33,       // Microphone Volume (+)
    Microphone_Volume_Down = 34,       // Microphone Volume (-)
    Microphone_Mute = 35,       // Microphone (Mute)
    Microphone_Advance_Feature_Control = 36,       // Microphone Advance Feature Control
    ChatMix_Balance_Setting_Page    = 48,     // ChatMix Balance (Setting Page)
    ChatMix_Game_Volume_Up  = 49,     // ChatMix (Game) Volume (Up)
    ChatMix_Chat_Volume_Up  = 50,       // ChatMix (Chat) Volume (Up)
    /// <summary>
    /// 63 = 0x3F, the last slot of the ChatMix group.
    /// </summary>
    ChatMix_Reset_to_Balance = 63,       // ChatMix (Reset to Balance)
    Sidetone_Level_Setting_Page = 64,       // Sidetone Level (Setting Page)
    Sidetone_Level_Up = 65,       // Sidetone Level (Up)
    Sidetone_Level_Down = 66,       // Sidetone Level (Down)
    Sidetone_Toggle_On_Off = 67,       // Sidetone (Toggle ON/OFF)
    EQ_Setting_Page = 80,       // EQ (Setting Page)
    EQ_Switch_Preset_1 = 81,       // EQ (Switch Preset 1)
    EQ_Switch_Preset_2 = 82,       // EQ (Switch Preset 2)
    EQ_Switch_Preset_3 = 83,       // EQ (Switch Preset 3)
    Lighting_Brightness_Setting_Page = 96,       // Lighting Brightness (Setting Page)
    VUMeter_UL = 97,       // VUMeter (UL)
    VUMeter_DL = 98,       // VUMeter (DL)
    /// <summary>
    /// The Bluetooth group starts at 113 (0x71). No member holds 112.
    /// </summary>
    Bluetooth_Volume_Setting_Page = 113,       // Bluetooth Volume (Setting Page)
    Bluetooth_Play_Pause = 114,       // Bluetooth Play/Pause
}

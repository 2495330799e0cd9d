/*
 * Twenty-nine key assignment kinds with implicit values, from DeviceSpecific 0 to SequenceKey 28,
 * so inserting a member changes the number of every member after it.
 */
namespace BELDATIX.Common.Keys
{
  public enum KeyActionType
  {
    DeviceSpecific,

    KeysAndButtons,

    Macro,

    Text,

    Launcher,

    GameMode,

    Disabled,

    Media,

    Consumer,

    MouseButton,

    MouseWheel,

    DpiSwitcher,

    DpiCycling,

    DpiLock,

    Profile,

    ProfileLock,

    PageSwitch,

    Layer,

    SystemMapping,

    WindowsHotkey,

    KeyBehaviors,

    SingleMacro,

    TimerKeyStroke,

    SnapTap,

    AutoDriving,

    Abilities,

    Custom,

    CommandKey,

    SequenceKey
  }
}

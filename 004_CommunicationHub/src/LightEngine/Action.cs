/*
 * Byte light engine commands; NONE is 0, then implicit values 1 to 8 through FramesData.
 */
namespace LightEngine;

public enum Action : byte
{
    NONE = 0,
    StartEngine,
    StopEngine,
    InsertEffect,
    UpdateEffect,
    RemoveEffect,
    ClearAllEffects,
    ReplaceAllEffects,
    FramesData
}

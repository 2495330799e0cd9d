/*
 * Byte transition styles with implicit values, Forward 0 through Fading 4.
 */
namespace LightEngine;

public enum ImageTransition : byte
{
    Forward,
    Backward,
    Upward,
    Downward,
    Fading    
}

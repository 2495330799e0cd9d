/*
 * Tags an equalizer by input or output, simple or parametric form, and onboard; None is the
 * default.
 */
namespace BELDATIX.Models.Audio;

public enum EqualizerType
{
    None,
    InputSimple,
    InputParametric,
    OutputSimple,
    OutputParametric,
    OnboardInputSimple,
    OnboardInputParametric,
    OnboardOutputSimple,
    OnboardOutputParametric,
}

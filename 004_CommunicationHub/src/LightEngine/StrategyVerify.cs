/*
 * Checks a table stored in a Strategy union by switching on the union's type byte and handing the
 * table position to the Verify of the type that id names, so the table is checked against that
 * type's layout.
 */
namespace LightEngine
{

using global::System;
using global::System.Collections.Generic;
using global::Google.FlatBuffers;

static public class StrategyVerify
{
  static public bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    // The byte is cast straight to the enum. Any id the switch does not list, including a value
    // with no enum member, falls to default and passes without its table being inspected.
    switch((LightEngine.Strategy)typeId)
    {
      case LightEngine.Strategy.Breathing:
        result = LightEngine.BreathingVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Solid:
        result = LightEngine.SolidVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Alternating:
        result = LightEngine.AlternatingVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Confetti:
        result = LightEngine.ConfettiVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.SpectrumWave:
        result = LightEngine.SpectrumWaveVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Sun:
        result = LightEngine.SunVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Swipe:
        result = LightEngine.SwipeVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Twilight:
        result = LightEngine.TwilightVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.Wave:
        result = LightEngine.WaveVerify.Verify(verifier, tablePos);
        break;
      case LightEngine.Strategy.ImagePlayer:
        result = LightEngine.ImagePlayerVerify.Verify(verifier, tablePos);
        break;
      default: result = true;
        break;
    }
    return result;
  }
}

}

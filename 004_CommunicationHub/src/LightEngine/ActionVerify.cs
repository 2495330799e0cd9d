/*
 * Checks a FlatBuffers union value by casting its type tag to Action and passing the table
 * position to the matching per-action verifier, so one call can validate whichever action a
 * message carries.
 */
using System;
using Google.FlatBuffers;

namespace LightEngine
{
public static class ActionVerify
{
  public static bool Verify(Google.FlatBuffers.Verifier verifier, byte typeId, uint tablePos)
  {
    bool result = true;
    switch ((Action)typeId)
    {
      case Action.StartEngine: result = StartEngineVerify.Verify(verifier, tablePos); break;
      case Action.StopEngine: result = StopEngineVerify.Verify(verifier, tablePos); break;
      case Action.InsertEffect: result = InsertEffectVerify.Verify(verifier, tablePos); break;
      case Action.UpdateEffect: result = UpdateEffectVerify.Verify(verifier, tablePos); break;
      case Action.RemoveEffect: result = RemoveEffectVerify.Verify(verifier, tablePos); break;
      case Action.ClearAllEffects: result = ClearAllEffectsVerify.Verify(verifier, tablePos); break;
      case Action.ReplaceAllEffects: result = ReplaceAllEffectsVerify.Verify(verifier, tablePos); break;
      case Action.FramesData: result = FramesDataVerify.Verify(verifier, tablePos); break;
      // Any tag not listed above passes without its table being checked, so unknown action types
      // never fail verification.
      default: result = true; break;
    }
    return result;
  }
}
}

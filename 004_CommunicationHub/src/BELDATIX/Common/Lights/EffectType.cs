namespace BELDATIX.Common.Lights
{
  /// <summary>
  /// Numbering differs from LightEngine.Strategy. Solid is 3 here but 2 there, so a numeric cast
  /// gives the wrong effect.
  /// </summary>
  public enum EffectType
  {
    Alternating,
    Breathing,
    Confetti,
    Solid,
    SpectrumWave,
    Sunrise,
    Swipe,
    Explosion,
    Flame,
    Twilight,
    Wave,
    AIImage,
    VUMeter,
    MirrorWave,
    Cycle
  }
}

namespace BELDATIX.Common.Locale;

/// <summary>
/// Index of each of the three cycle colours in a gradient's stops and in a preset's colour list.
/// </summary>
public enum GradientColor
{
    Color1,
    Color2,
    Color3
}

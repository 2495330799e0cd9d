namespace BELDATIX.Common.Locale;

/// <summary>
/// Index of each of the two alternating colours in a preset's colour list.
/// </summary>
public enum AlternatingColor
{
    Color1,
    Color2
}

namespace BELDATIX.Controls.Commons;

/// <summary>
/// Names of the standard pseudo-classes that the controls declare.
/// </summary>
internal static class StdPseudoclasses
{
    public const string Vertical = ":vertical";
}

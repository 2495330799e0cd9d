using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Composed.GameProfile;

public partial class GameLinkItem : ObservableObject
{
    [ObservableProperty] private string? _name;
    [ObservableProperty] private string? _iconBase64;
    [ObservableProperty] private string? _path;

    [ObservableProperty] private bool _isBroken;

    [ObservableProperty] private bool _isSelected;

    public override bool Equals(object? obj)
    {
        // Override Equals in order to be able to reset the dropdown without modifying the base GameLinkItem objects
        // (Reference equality complicates things when attempting to reset the selected items with a duplicate copy.)
        if (obj is GameLinkItem item)
        {
            // Windows file paths ignore case, so entries whose paths differ only in case match
            // there. Two entries with null paths also count as equal.
            return OperatingSystem.IsWindows()
                ? string.Equals(item.Path, Path, StringComparison.InvariantCultureIgnoreCase)
                : string.Equals(item.Path, Path, StringComparison.InvariantCulture);
        }

        // Any object that is not a GameLinkItem, including null, falls back to reference equality
        // and never matches.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return Path is null ? 0 : OperatingSystem.IsWindows()
            ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Path)
            : StringComparer.InvariantCulture.GetHashCode(Path);
    }
}

using System.Collections.Generic;
using Avalonia.Media;
using Avalonia.Styling;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// The key colours of a preview, one per theme variant (Light and Dark).
    /// </summary>
    public class KeyPreviewColors
    {
        /// <summary>
        /// Keyed by theme variant. The cached sets fill only Dark and Light, so any other variant
        /// finds no entry.
        /// </summary>
        public Dictionary<ThemeVariant, Color> DefaultColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> DefaultBorderColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> HoverColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> HoverBorderColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> InaccessibleColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> InaccessibleBorderColors { get; init; } = new();
        public Dictionary<ThemeVariant, Color> TextColor { get; init; } = new();
    }

    /// <summary>
    /// The key colours of each kind of product preview, made once.
    /// </summary>
    public static class ResourceCache
    {
        /// <summary>
        /// Each set is made once and shared by every user. Changing an entry changes it everywhere.
        /// </summary>
        public static KeyPreviewColors KeyboardResource { get; } = Create("#1AFFFFFF", "#0D000000");
        public static KeyPreviewColors DacResource { get; } = Create("#26FFFFFF", "#14000000");
        public static KeyPreviewColors MouseResource { get; } = Create("#33FFFFFF", "#1A000000");

        /// <summary>
        /// Only the default fill differs between kinds of product. The first argument is the Dark
        /// colour and the second the Light one.
        /// </summary>
        private static KeyPreviewColors Create(string darkFill, string lightFill) => new()
        {
            DefaultColors = Pair(darkFill, lightFill),
            DefaultBorderColors = Pair("#4DFFFFFF", "#4D000000"),
            HoverColors = Pair("#4DFFFFFF", "#33000000"),
            HoverBorderColors = Pair("#CCFFFFFF", "#CC000000"),
            InaccessibleColors = Pair("#0DFFFFFF", "#08000000"),
            InaccessibleBorderColors = Pair("#1AFFFFFF", "#1A000000"),
            TextColor = Pair("#FFFFFF", "#000000"),
        };

        /// <summary>
        /// The hex colours are ARGB, so the first two digits give the alpha.
        /// </summary>
        private static Dictionary<ThemeVariant, Color> Pair(string dark, string light) => new()
        {
            [ThemeVariant.Dark] = Color.Parse(dark),
            [ThemeVariant.Light] = Color.Parse(light),
        };
    }
}

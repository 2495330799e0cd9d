using static CommunicationHub.KeyboardKeyCode;
using static CommunicationHub.CountryCode;

namespace BELDATIX.Configurations.Keyboards
{
    /// <summary>
    /// Returns a country symbol string for symbol-based key codes.
    /// Falls back to an empty string when no symbol should be shown.
    /// </summary>
    internal static class KeyboardSymbolHelper
    {
        /// <summary>
        /// Returns the display symbol for a key code given a country code,
        /// or an empty string if no country-specific symbol applies.
        /// </summary>
        public static string GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode keyCode, CommunicationHub.CountryCode countryCode)
        {
            CommunicationHub.CountryCode c = countryCode;

            // Arms are tried top to bottom, so each guarded arm must stay above the unguarded arm
            // for the same key; moving LeftBrace's plain arm up would hide the Japanese symbol.
            return keyCode switch {
                Equal                                       => "=",
                Backslash   when IsJpLayout(c)              => "¥",
                Leftbrace   when IsJpLayout(c)              => "\"",
                Leftbrace                                   => "[",
                Rightbrace  when IsJpLayout(c)              => "[",
                Rightbrace                                  => "]",
                Apostrophe  when IsUkLikeLayout(c)          => "#",
                Apostrophe  when IsJpLayout(c)              => "]",
                NonUsBackslash         when UsesBackslashSymbolForK45(c) => "\\",
                NonUsBackslash                                         => "<",
                Ro      when IsJpLayout(c)              => "\\",
                Katakanahiragana     when IsJpLayout(c)              => "KANA",
                _                                           => ""
            };
        }

        private static string Region(CommunicationHub.CountryCode c) => c.ToString().Split('_')[^1];

        private static bool IsJpLayout(CommunicationHub.CountryCode c) => Region(c) is "JP";

        /// <summary>
        /// A country listed both here and in IsJpLayout would take "#" for Apostrophe, since that
        /// arm comes first.
        /// </summary>
        private static bool IsUkLikeLayout(CommunicationHub.CountryCode c) =>
            Region(c) is "UK" or "LA" or "DE" or "NO" or "FR" or "IT" or "ES" or "PT" or "RU" or "SWISS";

        /// <summary>
        /// K45 prints "\" for these countries and "&lt;" for every other code, Japanese layouts
        /// included, because the unguarded K45 arm catches the rest.
        /// </summary>
        private static bool UsesBackslashSymbolForK45(CommunicationHub.CountryCode c) =>
            Region(c) is "NO" or "DE" or "IT" or "PT" or "SWISS";
    }
}

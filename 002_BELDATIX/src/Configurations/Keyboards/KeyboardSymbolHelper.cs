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

        private static bool IsJpLayout(CommunicationHub.CountryCode c) =>
            c is Japan or Juki or JapanJis or JapanOadg109;

        /// <summary>
        /// A country listed both here and in IsJpLayout would take "#" for Apostrophe, since that
        /// arm comes first.
        /// </summary>
        private static bool IsUkLikeLayout(CommunicationHub.CountryCode c) =>
            c is BelgiumExplicit or Canada or CanadaMulti or CzechRepublic or Denmark
                 or Denmark1159 or France or France3141 or France3149 or FranceM
                 or FranceMurkens or Germany or GermanyT1 or GermanyT3 or GreekDeptSCode
                 or Hungary or IsraelHebrew or Italy or Latin_1 or LatinAmericaEasternCentral
                 or LatinAmericaCentralNorth or LatinAmericaCentralSouth or Netherlands
                 or Norway or Poland or Portugal or Romania or Russia or RussianSlavic or Slovakia
                 or Spain or Sweden or Switzerland or SwitzerlandFr or Uk or Uk2039;

        /// <summary>
        /// K45 prints "\" for these countries and "&lt;" for every other code, Japanese layouts
        /// included, because the unguarded K45 arm catches the rest.
        /// </summary>
        private static bool UsesBackslashSymbolForK45(CommunicationHub.CountryCode c) =>
            c is Denmark or Germany or Italy
                 or Norway or Portugal or Sweden or Switzerland;
    }
}

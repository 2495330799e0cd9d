/*
 * Holds general app settings: theme, language and the automatic update flag. The constructor picks
 * defaults, mapping the current UI culture name to a Language, and the language setter replaces
 * out-of-range values with English.
 */
using System;
using System.Globalization;
using BELDATIX.Commons;
using Serilog;

namespace BELDATIX.Models.Storages.General
{
    public class SettingsStorage
    {
        private Language _selectedLanguage;

        /// <summary>
        /// The theme defaults to following the system, and automatic updates default to on.
        /// </summary>
        public SettingsStorage()
        {
            SelectedThemeIdx = Theme.SystemTheme;

            var culture = CultureInfo.CurrentUICulture;
            var name = culture.Name; // e.g., "en-US"
            // Matches the full culture name exactly, so a region outside the list falls to the
            // default case even when its language is covered; for example "en-GB" or "fr-CA" both
            // give English.
            switch (name)
            {
                case "en-US":
                    SelectedLanguageIdx = Language.English;
                    break;
                case "zh-TW":
                    SelectedLanguageIdx = Language.TraditionalChinese;
                    break;
                case "zh-CN":
                    SelectedLanguageIdx = Language.SimplifiedChinese;
                    break;
                case "fr-FR":
                    SelectedLanguageIdx = Language.French;
                    break;
                case "de-DE":
                    SelectedLanguageIdx = Language.German;
                    break;
                case "ar-SA":
                    SelectedLanguageIdx = Language.Arabic;
                    break;
                case "es-ES":
                    SelectedLanguageIdx = Language.SpanishIntl;
                    break;
                case "it-IT":
                    SelectedLanguageIdx = Language.Italian;
                    break;
                case "id-ID":
                    SelectedLanguageIdx = Language.BahasaIndonesia;
                    break;
                case "pl-PL":
                    SelectedLanguageIdx = Language.Polish;
                    break;
                case "pt-BR":
                    SelectedLanguageIdx = Language.PortugueseBrazilian;
                    break;
                case "th-TH":
                    SelectedLanguageIdx = Language.Thai;
                    break;
                case "vi-VN":
                    SelectedLanguageIdx = Language.Vietnamese;
                    break;
                case "ko-KR":
                    SelectedLanguageIdx = Language.Korean;
                    break;
                case "ja-JP":
                    SelectedLanguageIdx = Language.Japanese;
                    break;
                case "ru-RU":
                    SelectedLanguageIdx = Language.Russian;
                    break;
                case "tr-TR":
                    SelectedLanguageIdx = Language.Turkish;
                    break;
                // Only this branch also switches the live localization to English; matched
                // cultures only set the stored value.
                default:
                    Log.Error("The language is not supported, it was set to English");
                    SelectedLanguageIdx = Language.English;
                    LocalizationManager.ChangeLanguage(Language.English);
                    break;
            }

            IsAutomaticUpdate = true;
        }

        /// <summary>
        /// Unlike the language, this property has no range check.
        /// </summary>
        public Theme SelectedThemeIdx { get; set; }

        public Language SelectedLanguageIdx
        {
            get => _selectedLanguage;
            set
            {
                // Treats the enum as numbered from zero without gaps: with N members, any value
                // above N-1 is stored as English. For example, with 17 members, 20 becomes English
                // while 16 is kept.
                if (value > (Language)(Enum.GetValues(typeof(Language)).Length - 1))
                {
                    _selectedLanguage = Language.English;
                    return;
                }

                _selectedLanguage = value;
            }
        }
        public bool IsAutomaticUpdate { get; set; }
    }
}

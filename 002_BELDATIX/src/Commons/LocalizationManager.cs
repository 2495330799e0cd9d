/*
 * Switches the application's display language. The public overload maps each Language value to a
 * culture name, and the private overload applies that culture to Resources and Localizer, then
 * notifies every LanguageChanged subscriber. Subscribers are notified twice per change: once
 * through a plain event invoke, and once one by one in a loop that ignores exceptions.
 */
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Controls.Localizable;
using BELDATIX.Messages;
using BELDATIX.Models.Storages.General;
using Splat;
using System;
using Action = System.Action;

namespace BELDATIX.Commons
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Raised from the private ChangeLanguage. An exception thrown by a handler during the
        /// first, plain invoke stops that invoke and leaves the method.
        /// </summary>
        public static event Action LanguageChanged;

        /// <summary>
        /// The empty-or-null check affects only Resources.Culture, which is set to null in that
        /// case; Localizer.CurrentCulture is always given a CultureInfo built from langCode.
        /// </summary>
        private static void ChangeLanguage(string langCode)
        {
            Resources.Culture = string.IsNullOrEmpty(langCode) ? null : new System.Globalization.CultureInfo(langCode);
            // This runs before Localizer.CurrentCulture is updated, so subscribers here see the
            // new Resources.Culture but the earlier Localizer culture.
            LanguageChanged?.Invoke();
            Localizer.CurrentCulture = new System.Globalization.CultureInfo(langCode);

            // Explicit broadcast: ensure every subscriber (view) is notified
            var handler = LanguageChanged;
            if (handler != null)
            {
                // Each subscriber is called inside its own try block, so one that throws does not
                // stop the rest; by now both cultures have been set.
                foreach (Action subscriber in handler.GetInvocationList())
                {
                    try
                    {
                        // Invoke each subscriber manually
                        subscriber.Invoke();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Each listed Language maps to one culture name. Any other value throws
        /// NotImplementedException before any culture or event is touched.
        /// </summary>
        public static void ChangeLanguage(Language language)
        {
            switch (language)
            {
                case Language.English:
                    ChangeLanguage("en-US");
                    break;
                case Language.TraditionalChinese:
                    ChangeLanguage("zh-TW");
                    break;
                case Language.SimplifiedChinese:
                    ChangeLanguage("zh-CN");
                    break;
                case Language.French:
                    ChangeLanguage("fr-FR");
                    break;
                case Language.German:
                    ChangeLanguage("de-DE");
                    break;
                case Language.Arabic:
                    ChangeLanguage("ar-SA");
                    break;
                case Language.SpanishIntl:
                    ChangeLanguage("es-ES");
                    break;
                case Language.Italian:
                    ChangeLanguage("it-IT");
                    break;
                case Language.BahasaIndonesia:
                    ChangeLanguage("id-ID");
                    break;
                case Language.Polish:
                    ChangeLanguage("pl-PL");
                    break;
                case Language.PortugueseBrazilian:
                    ChangeLanguage("pt-BR");
                    break;
                case Language.Thai:
                    ChangeLanguage("th-TH");
                    break;
                case Language.Vietnamese:
                    ChangeLanguage("vi-VN");
                    break;
                case Language.Korean:
                    ChangeLanguage("ko-KR");
                    break;
                case Language.Japanese:
                    ChangeLanguage("ja-JP");
                    break;
                case Language.Russian:
                    ChangeLanguage("ru-RU");
                    break;
                case Language.Turkish:
                    ChangeLanguage("tr-TR");
                    break;
                default:
                    throw new NotImplementedException($"{language} is not implemented.");
            }
        }
    }
}

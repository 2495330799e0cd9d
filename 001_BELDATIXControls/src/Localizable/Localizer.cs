/*
 * Public entry point for localization from code: each call looks up the key in the resources of
 * the assembly that called Get, through the shared service.
 */
using System.Globalization;
using System.Reflection;

namespace BELDATIX.Controls.Localizable
{
    public static class Localizer
    {
        public static CultureInfo CurrentCulture
        {
            get => LocalizationService.Instance.CurrentCulture;
            set => LocalizationService.Instance.CurrentCulture = value;
        }

        public static string Get(string key)
        {
            Assembly assembly = Assembly.GetCallingAssembly();

            return LocalizationService.Instance.GetString(assembly, key);
        }

        public static string Get(string key, params object[] args)
        {
            Assembly assembly = Assembly.GetCallingAssembly();

            // The localized text is the format string, so a missing key formats the placeholder
            // [key].
            return string.Format(LocalizationService.Instance.GetString(assembly, key), args);
        }
    }
}

/*
 * Looks up localized strings in one assembly's embedded resources. The constructor creates a
 * ResourceManager for each embedded .resources stream. GetString asks them in turn, tries the
 * requested culture and then the service's base culture, and returns a bracketed key when nothing
 * is found.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace BELDATIX.Controls.Localizable
{
    internal class LocalizationProvider
    {
        private readonly List<ResourceManager> _resourceManagers;

        public string Name { get; private set; }

        internal LocalizationProvider(Assembly assembly)
        {
            _resourceManagers = new();

            Name = assembly.FullName;

            // A manifest name such as App.Strings.resources becomes the base name App.Strings that
            // ResourceManager expects.
            List<string>? names = assembly.GetManifestResourceNames()
                                          .Where(name => name.EndsWith(".resources"))
                                          .Select(name => Path.GetFileNameWithoutExtension(name))
                                          .ToList();

            foreach (string? name in names)
            {
                ResourceManager resourceManager = new ResourceManager(name, assembly);
                _resourceManagers.Add(resourceManager);
            }
        }

        internal string GetString(string key, CultureInfo culture)
        {
            try
            {
                string? text = null;

                CultureInfo? baseCulture = LocalizationService.Instance.BaseCulture;

                foreach (ResourceManager? resourceManager in _resourceManagers)
                {
                    text = resourceManager?.GetString(key, culture);

                    // The base culture is tried only when the requested culture yields nothing and
                    // differs from it.
                    if (string.IsNullOrEmpty(text) && culture != baseCulture)
                    {
                        text = resourceManager?.GetString(key, baseCulture);
                    }

                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }

                // If the last manager returned an empty string, that empty string is returned
                // instead of the placeholder.
                return text ?? $"[{key}]";
            }
            catch
            {
                return $"[{key}]";
            }
        }
    }
}

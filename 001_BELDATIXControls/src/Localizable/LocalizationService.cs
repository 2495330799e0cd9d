/*
 * Holds the shared localization state: one lazily created instance, the current and base cultures,
 * and a LocalizationProvider for each assembly that has asked for a string. GetString registers an
 * assembly on its first lookup, then passes the current culture to that assembly's provider.
 * Changing CurrentCulture updates the thread cultures and raises LanguageChanged so listeners can
 * read their text again.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace BELDATIX.Controls.Localizable
{
    internal class LocalizationService
    {
        private static LocalizationService? _instance;
        private readonly List<LocalizationProvider> _providers;
        private CultureInfo _currentCulture;
        private CultureInfo _baseCulture;

        public CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set
            {
                // Cultures are compared by Name, so assigning an equal culture neither updates the
                // thread cultures nor raises the event.
                if (_currentCulture?.Name != value?.Name)
                {
                    _currentCulture = value;

                    CultureInfo.CurrentCulture = value;
                    CultureInfo.CurrentUICulture = value;

                    LanguageChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public CultureInfo BaseCulture => _baseCulture;
        public event EventHandler? LanguageChanged;
        public static LocalizationService Instance => _instance ??= new();

        /// <summary>
        /// Keyed by assembly full name, this marks the assemblies that already have a provider, so
        /// each one is registered once.
        /// </summary>
        private readonly ConcurrentDictionary<string, Assembly> _autoRegisteredAssemblies = new();
        private LocalizationService()
        {
            _providers = new();

            // en-US is both the fallback for missing translations and the starting current
            // culture.
            _baseCulture = CultureInfo.GetCultureInfo("en-US");
            _currentCulture = _baseCulture;
        }

        private bool RegisterAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                return false;
            }

            try
            {
                if (_autoRegisteredAssemblies.ContainsKey(assembly.FullName!))
                {
                    return true;
                }

                LocalizationProvider newProvider = new LocalizationProvider(assembly);
                _providers.Add(newProvider);

                // The assembly is recorded only after its provider is added, so an assembly whose
                // provider constructor throws is tried again on its next lookup.
                _autoRegisteredAssemblies[assembly.FullName!] = assembly;
            }
            catch (Exception)
            {
            }

            return false;
        }

        internal string GetString(Assembly assembly, string key)
        {
            if (assembly == null)
            {
                return $"[{key}]";
            }

            if (assembly != null && !_autoRegisteredAssemblies.ContainsKey(assembly.FullName!))
            {
                RegisterAssembly(assembly);
            }

            // Provider names are assembly full names, so this finds the provider created during
            // registration; there is none if construction failed.
            LocalizationProvider? provider = _providers.FirstOrDefault(o => o.Name == assembly.FullName);
            if (provider == null)
            {
                return $"[{key}]";
            }

            return provider.GetString(key, _currentCulture);
        }
    }
}

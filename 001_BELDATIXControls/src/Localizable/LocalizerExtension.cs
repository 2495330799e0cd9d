/*
 * Lets XAML bind to localized text that follows language changes. ProvideValue returns a one-way
 * binding to a LocalizedResourceBinding. Its Value reads the string from the shared service, and
 * its PropertyChanged fires on each LanguageChanged, so the binding reads Value again.
 */
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using System.ComponentModel;
using System.Reflection;

namespace BELDATIX.Controls.Localizable
{
    public class LocalizerExtension : MarkupExtension
    {
        public string Key { get; set; }

        public LocalizerExtension(string key)
        {
            Key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // This is the assembly that holds the code that invoked ProvideValue, and keys are
            // looked up in its resources.
            Assembly assembly = Assembly.GetCallingAssembly();

            Binding binding = new Binding
            {
                Source = new LocalizedResourceBinding(Key, assembly),
                Path = "Value",
                Mode = BindingMode.OneWay
            };

            return binding;
        }
    }

    public class LocalizedResourceBinding : INotifyPropertyChanged
    {
        private readonly string _key;
        private readonly Assembly _assembly;

        /// <summary>
        /// Value is computed on each read, so it reflects the current culture.
        /// </summary>
        public string Value => LocalizationService.Instance.GetString(_assembly, _key);

        public LocalizedResourceBinding(string key, Assembly assembly)
        {
            _key = key;
            _assembly = assembly;

            LocalizationService.Instance.LanguageChanged += (s, e) => OnPropertyChanged(nameof(Value));
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new(propertyName));
        }
    }
}

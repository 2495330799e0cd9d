/*
 * Declares the bindable surface of an Avalonia equalizer panel as styled properties: the band
 * collection, limits on band count, gain and frequency value lists, the selected band, the filter
 * types on offer and a command slot. Each CLR property only forwards to GetValue or SetValue on
 * its registered property, so values from XAML, styles, bindings and code share one store and
 * raise the same change notifications. An assembly-internal array also holds ten default
 * frequencies from 20 to 20000.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;


#pragma warning disable 0169, 0067
#nullable enable

namespace BELDATIX.Controls.Composed.Audio
{
    public partial class AdvancedEqualizerPanel : UserControl
    {
        /// <summary>
        /// The default is null despite the non-nullable type, so the collection is unset until a
        /// binding or caller supplies one. The binding mode defaults to TwoWay, so a collection the
        /// control assigns flows back to the bound source.
        /// </summary>
        public static readonly StyledProperty<ObservableCollection<EqualizerBand>> EqualizerBandsProperty =
        AvaloniaProperty.Register<AdvancedEqualizerPanel, ObservableCollection<EqualizerBand>>(nameof(EqualizerBands), default!, false, BindingMode.TwoWay);

        /// <summary>
        /// The default of 10 equals the number of entries in DEFAULT_FREQUENCIES.
        /// </summary>
        public static readonly StyledProperty<int> MaxBandCountProperty = AvaloniaProperty.Register<AdvancedEqualizerPanel, int>(nameof(MaxBandCount), 10);

        public static readonly StyledProperty<int> MinBandCountProperty = AvaloniaProperty.Register<AdvancedEqualizerPanel, int>(nameof(MinBandCount), 1);

        /// <summary>
        /// No default is given, so this is null until set.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<int>> GainsProperty =
            AvaloniaProperty.Register<AdvancedEqualizerPanel, IEnumerable<int>>(nameof(Gains));

        public static readonly StyledProperty<IEnumerable<int>> FrequenciesProperty =
            AvaloniaProperty.Register<AdvancedEqualizerPanel, IEnumerable<int>>(nameof(Frequencies));

        /// <summary>
        /// Nullable: null means no band is selected.
        /// </summary>
        public static readonly StyledProperty<EqualizerBand?> SelectedBandProperty =
            AvaloniaProperty.Register<AdvancedEqualizerPanel, EqualizerBand?>(nameof(SelectedBand));

        /// <summary>
        /// The default collection is created once at registration and shared by every panel that
        /// never sets its own value, so it should be replaced rather than mutated.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<EqualizerBandType>> FilterTypesProperty =
            AvaloniaProperty.Register<AdvancedEqualizerPanel, IEnumerable<EqualizerBandType>>(
                nameof(FilterTypes), [
                    EqualizerBandType.LowPass,
                EqualizerBandType.HighPass,
                EqualizerBandType.Bell,
                EqualizerBandType.LowShelf,
                EqualizerBandType.HighShelf
            ]);

        /// <summary>
        /// Null by default, so any code invoking it must allow for no command being bound.
        /// </summary>
        public static readonly StyledProperty<ICommand?> EqualizerBandsUpdatedCommandProperty =
            AvaloniaProperty.Register<AdvancedEqualizerPanel, ICommand?>(nameof(EqualizerBandsUpdatedCommand));

        /// <summary>
        /// Gets a list of default frequencies.
        /// </summary>
        internal static readonly int[] DEFAULT_FREQUENCIES = new[] {
            20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000
        };

        /// <summary>
        /// Reads return whatever the property system currently holds, including values applied by
        /// styles or bindings.
        /// </summary>
        public ObservableCollection<EqualizerBand> EqualizerBands
        {
            get => GetValue(EqualizerBandsProperty);
            set => SetValue(EqualizerBandsProperty, value);
        }

        public int MaxBandCount
        {
            get => GetValue(MaxBandCountProperty);
            set => SetValue(MaxBandCountProperty, value);
        }

        public int MinBandCount
        {
            get => GetValue(MinBandCountProperty);
            set => SetValue(MinBandCountProperty, value);
        }

        public IEnumerable<int> Gains
        {
            get => GetValue(GainsProperty);
            set => SetValue(GainsProperty, value);
        }

        public IEnumerable<int> Frequencies
        {
            get => GetValue(FrequenciesProperty);
            set => SetValue(FrequenciesProperty, value);
        }

        public EqualizerBand? SelectedBand
        {
            get => GetValue(SelectedBandProperty);
            set => SetValue(SelectedBandProperty, value);
        }

        public IEnumerable<EqualizerBandType> FilterTypes
        {
            get => GetValue(FilterTypesProperty);
            set => SetValue(FilterTypesProperty, value);
        }

        public ICommand? EqualizerBandsUpdatedCommand
        {
            get => GetValue(EqualizerBandsUpdatedCommandProperty);
            set => SetValue(EqualizerBandsUpdatedCommandProperty, value);
        }
    }
}

/*
 * Keeps the EqualizerBands collection filled with the band set that SelectedIndex picks out of
 * EqualizerBandsList, and shows a selector whose items are the band count of each set. All
 * property changes go through OnPropertyChanged, which sends each one to UpdateBands, the
 * gain-label refresh or UpdateGridLayout. Gains become a list of dB labels sorted from highest to
 * lowest. IsBandPanelVisible switches the grids, margins and LabelFontSize between a full size and
 * a compact size. UpdateBands only refills a collection that already exists, so EqualizerBands
 * must be set before any bands appear.
 */
using Avalonia;
using Avalonia.Controls;
using BELDATIX.Controls.Sliders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.Controls.Composed.Audio
{
    public partial class SimpleEqualizerPanel : UserControl
    {
        /// <summary>
        /// Two-way with a null default; UpdateBands clears and refills this same instance and never
        /// creates one.
        /// </summary>
        public static readonly StyledProperty<ObservableCollection<EqualizerBand>> EqualizerBandsProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, ObservableCollection<EqualizerBand>>(nameof(EqualizerBands), null, false, Avalonia.Data.BindingMode.TwoWay);
        /// <summary>
        /// Each inner sequence is one selectable band set; SelectedIndex chooses which of them is
        /// copied into EqualizerBands.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<IEnumerable<EqualizerBand>>> EqualizerBandsListProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, IEnumerable < IEnumerable < EqualizerBand>>>(nameof(EqualizerBandsList), null, false, Avalonia.Data.BindingMode.OneWay);
        public static readonly StyledProperty<int> SelectedIndexProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, int>(nameof(SelectedIndex), 0, false, Avalonia.Data.BindingMode.TwoWay);
        /// <summary>
        /// Values for the gain scale; each value becomes one text label in PART_GainList.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<int>> GainsProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, IEnumerable<int>>(nameof(Gains), null, false, Avalonia.Data.BindingMode.OneWay);
        public static readonly StyledProperty<bool> IsBandPanelVisibleProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, bool>(nameof(IsBandPanelVisible), true, false, Avalonia.Data.BindingMode.OneWay);
        /// <summary>
        /// Set to 14 or 10 by UpdateGridLayout, depending on IsBandPanelVisible.
        /// </summary>
        internal static readonly StyledProperty<float> LabelFontSizeProperty = AvaloniaProperty.Register<SimpleEqualizerPanel, float>(nameof(LabelFontSize), 14, false, Avalonia.Data.BindingMode.OneWay);

        public ObservableCollection<EqualizerBand> EqualizerBands
        {
            get => GetValue(EqualizerBandsProperty);
            set => SetValue(EqualizerBandsProperty, value);
        }
        public IEnumerable<IEnumerable<EqualizerBand>> EqualizerBandsList
        {
            get => GetValue(EqualizerBandsListProperty);
            set => SetValue(EqualizerBandsListProperty, value);
        }
        public int SelectedIndex
        {
            get => GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
        public IEnumerable<int> Gains
        {
            get => GetValue(GainsProperty);
            set => SetValue(GainsProperty, value);
        }
        public bool IsBandPanelVisible
        {
            get => GetValue(IsBandPanelVisibleProperty);
            set => SetValue(IsBandPanelVisibleProperty, value);
        }
        public float LabelFontSize
        {
            get => GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        public SimpleEqualizerPanel()
        {
            InitializeComponent(true);
            // Assigning Gains here goes through OnPropertyChanged, so { 12, 6, 0, -6, -12 }
            // becomes the labels "+12 dB", "+6 dB", "0 dB", "-6 dB", "-12 dB".
            Gains = new int[] { 12, 6, 0, -6, -12 };
        }
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            try
            {
                if (change.Property == EqualizerBandsListProperty)
                {
                    // Resetting the index to 0 runs the SelectedIndex branch, which calls
                    // UpdateBands itself; otherwise the bands are refreshed directly.
                    if (SelectedIndex >= EqualizerBandsList.Count())
                        SelectedIndex = 0;
                    else
                        UpdateBands();
                    IEnumerable<IEnumerable<EqualizerBand>>? from = change.GetOldValue<IEnumerable<IEnumerable<EqualizerBand>>>();
                    // The old and new set counts are compared below, so the selector is resized
                    // only when the number of sets changes.
                    int? BandsCountFrom = from?.Count();
                    IEnumerable<IEnumerable<EqualizerBand>>? to = change.GetNewValue<IEnumerable<IEnumerable<EqualizerBand>>>();
                    int? BandsCountTo = to?.Count();
                    // With a null new list the count is null and the comparison is false, so the
                    // selector is hidden; it shows only for two or more sets.
                    PART_BandSelection.IsVisible = BandsCountTo > 1;
                    if (BandsCountTo > 0)
                    {
                        // Each selector entry is the band count of its set as text, e.g. sets of 5
                        // and 10 bands give "5" and "10".
                        IEnumerable<string> selctorItems = EqualizerBandsList.Select(o => $"{o.Count()}");
                        PART_BandSelection.ItemsSource = selctorItems;
                        if (SelectedIndex > selctorItems.Count() || PART_BandSelection.SelectedIndex < 0)
                            SelectedIndex = 0;
                        if (BandsCountFrom != BandsCountTo)
                            PART_BandSelection.Width = BandsCountTo.Value * 97;
                    }
                }
                else if (change.Property == SelectedIndexProperty)
                {
                    // Keeps the selector's highlighted item in step with the property before the
                    // bands are refilled.
                    PART_BandSelection.SelectedIndex = change.GetNewValue<int>();
                    UpdateBands();
                }
                else if (change.Property == EqualizerBandsProperty)
                {
                    UpdateBands();
                }
                else if (change.Property == GainsProperty)
                {
                    // Sorted from high to low; positive values get a "+" and negative ones already
                    // carry their minus sign.
                    List<string> items = change.GetNewValue<IEnumerable<int>>().OrderByDescending(o => o).Select(o => o > 0 ? $"+{o} dB" : o < 0 ? $"{o} dB" : $"0 dB").ToList();
                    PART_GainList.ItemsSource = items;
                }
                else if (change.Property == IsBandPanelVisibleProperty)
                { 
                    UpdateGridLayout();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Integer division truncates, so 1500 gives "1 kHz" and 999 gives "999 Hz".
        /// </summary>
        private string GetBandName(int freq)
        {
            if (freq < 1000)
                return $"{freq} Hz";
            else
                return $"{freq / 1000} kHz";
        }
        /// <summary>
        /// Does nothing when EqualizerBands is null, when the list is null or empty, or when the
        /// index is not below the set count.
        /// </summary>
        private void UpdateBands()
        {
            if (EqualizerBands is not null)
            {
                if (EqualizerBandsList?.Count() > 0)
                {
                    int index = SelectedIndex;
                    if (index < EqualizerBandsList?.Count())
                    {
                        // A negative index is reset here; setting SelectedIndex runs
                        // OnPropertyChanged, which calls UpdateBands again before this call goes
                        // on and fills the collection a second time.
                        if (SelectedIndex < 0 || SelectedIndex > EqualizerBandsList.Count())
                            SelectedIndex = 0;
                        IEnumerable<EqualizerBand> items = EqualizerBandsList.ElementAt(SelectedIndex);
                        // Cleared before the null check, so a null inner set leaves EqualizerBands
                        // empty and the band names unchanged.
                        EqualizerBands.Clear();
                        if (items is not null)
                        {
                            foreach (EqualizerBand item in items)
                                EqualizerBands.Add(item);
                            IEnumerable<string> names = items.Select(o => GetBandName(o.Frequency));
                            PART_BandNameList.ItemsSource = names;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called only when IsBandPanelVisible changes; it switches between two fixed sets of
        /// sizes.
        /// </summary>
        private void UpdateGridLayout()
        {
            if (IsBandPanelVisible)
            {
                PART_RootGrid.ColumnDefinitions[0].Width = new GridLength(44);
                PART_RootGrid.ColumnDefinitions[1].Width = new GridLength(8);
                PART_GainGrid.RowDefinitions[0].Height = new GridLength(66);
                PART_GainGrid.RowDefinitions[2].Height = new GridLength(113);
                PART_ContentGrid.RowDefinitions[0].Height = new GridLength(32);
                PART_ContentGrid.RowDefinitions[2].Height = new GridLength(27);
                PART_ContentGrid.RowDefinitions[3].Height = new GridLength(52);
                PART_BandList.Margin = new Thickness(0, 26);
                PART_ContentBorder.Margin= new Thickness(0, 8);
                PART_BandNameList.Margin = new Thickness(0, 0, 0, 8);
                LabelFontSize = 14;
            }
            else
            {
                PART_RootGrid.ColumnDefinitions[0].Width = new GridLength(32);
                PART_RootGrid.ColumnDefinitions[1].Width = new GridLength(4);
                PART_GainGrid.RowDefinitions[0].Height = new GridLength(32);
                PART_GainGrid.RowDefinitions[2].Height = new GridLength(28);
                PART_ContentGrid.RowDefinitions[0].Height = new GridLength(16);
                PART_ContentGrid.RowDefinitions[2].Height = new GridLength(14);
                // A height of 0 collapses this row in compact mode.
                PART_ContentGrid.RowDefinitions[3].Height = new GridLength(0);
                PART_BandList.Margin = new Thickness(0, 12);
                PART_ContentBorder.Margin = new Thickness(0,4);
                PART_BandNameList.Margin = new Thickness(0);
                LabelFontSize = 10;
            }
        }
    }
}

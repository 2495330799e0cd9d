using System;
using System.Linq;
using CommunityToolkit.Mvvm.Input;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Composed.Audio;

/// <summary>
/// Joins the panel's layout code to its start: InitializeComponent builds the layout, and
/// LayoutResources hands the converter, brushes and templates of ResourceFactory to the layout code
/// in the form it takes them.
/// </summary>
public partial class AdvancedEqualizerPanel
{
    private void InitializeComponent()
    {
        PopulateLayout(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), this);
    }

    /// <summary>
    /// Adds a bell band on the first free id, at that id's default frequency, and selects it;
    /// nothing happens once MaxBandCount bands exist.
    /// </summary>
    [RelayCommand]
    private void AddBand()
    {
        if (EqualizerBands == null || EqualizerBands.Count >= MaxBandCount)
            return;
        int id = Enumerable.Range(0, MaxBandCount).First(i => EqualizerBands.All(b => b.Id != i));
        var band = new EqualizerBand
        {
            Id = id,
            Frequency = DEFAULT_FREQUENCIES[Math.Min(id, DEFAULT_FREQUENCIES.Length - 1)],
            QFactor = 1.0,
            BandType = EqualizerBandType.Bell,
        };
        EqualizerBands.Add(band);
        SelectedBand = band;
        NotifyBandsUpdated();
    }

    /// <summary>
    /// Removes the selected band, as long as more than MinBandCount bands are left.
    /// </summary>
    [RelayCommand]
    private void DeleteBand()
    {
        if (EqualizerBands == null || SelectedBand == null || EqualizerBands.Count <= MinBandCount)
            return;
        EqualizerBands.Remove(SelectedBand);
        SelectedBand = null;
        NotifyBandsUpdated();
    }

    /// <summary>
    /// Ends editing: the band is deselected and the editor row empties.
    /// </summary>
    [RelayCommand]
    private void CancelEdit()
    {
        SelectedBand = null;
    }

    private void NotifyBandsUpdated()
    {
        if (EqualizerBandsUpdatedCommand?.CanExecute(EqualizerBands) == true)
            EqualizerBandsUpdatedCommand.Execute(EqualizerBands);
    }

    private static class LayoutResources
    {
        public static object BuildColorToBrushConverter(IServiceProvider? _) => ResourceFactory.CreateColorToBrushConverter();

        public static object BuildHitTestBrush(IServiceProvider? _) => ResourceFactory.CreateHitTestBrush();

        public static object BuildItemContainerTemplate(IServiceProvider _) => Template(ResourceFactory.CreateItemContainerContent);

        public static object BuildFilterTypeItemsPanel(IServiceProvider _) =>
            new TemplateResult<Control>(ResourceFactory.CreateItemsPanel(), new NameScope());

        public static object BuildFilterTypeItemTemplate(IServiceProvider _) =>
            Template(scope => ResourceFactory.CreateFilterTypeContent(new NameScopeServiceProvider(scope), scope));

        private static TemplateResult<Control> Template(Func<INameScope, Control> build)
        {
            var scope = new NameScope();
            return new TemplateResult<Control>(build(scope), scope);
        }
    }
}

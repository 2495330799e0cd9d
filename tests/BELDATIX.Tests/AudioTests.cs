using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Audios;
using BELDATIX.Views;
using BELDATIX.Views.Audios;
using BELDATIX.Views.Audios.Controls;
using BELDATIX.Views.Audios.Controls.Devices;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The audio pages of the hub stand-in's simulated Cloud III (1003) and QuadCast 2 S (1004), opened
/// from the pane of the real MainWindow; the controls are set as a user sets them.
/// </summary>
public class AudioTests
{
    private const ulong CloudIII = 1003, QuadCast2S = 1004;

    private static CommunicationHubManager Hub => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

    private static async Task<(MainWindow Window, DeviceContentViewModel Content)> OpenPage(ulong baseId, ConfigFeature feature)
    {
        var main = new MainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
        Assert.True(await TestEnvironment.Until(() => shell.NavigationDevices.OfType<DeviceNavigationItem>().Any(i => i.BaseId == baseId)),
            "the device is not in the pane; logged:\n" + TestEnvironment.ErrorsLogged);
        shell.SelectedItem = shell.NavigationDevices.OfType<DeviceNavigationItem>().First(i => i.BaseId == baseId);
        var content = Assert.IsType<DeviceContentViewModel>(shell.ContentViewModel);
        content.CurrentTab = content.TabItems.First(t => t.FeatureType == feature);
        return (window, content);
    }

    private static async Task<T> Find<T>(Visual root, Func<T, bool>? match = null) where T : Visual
    {
        T? found = null;
        Assert.True(await TestEnvironment.Until(() => (found = root.GetVisualDescendants().OfType<T>().FirstOrDefault(match ?? (_ => true))) != null, 10000),
            $"no {typeof(T).Name} shown; logged:\n" + TestEnvironment.ErrorsLogged);
        return found!;
    }

    private static void Click(Button button) => button.Command!.Execute(button.CommandParameter);

    [AvaloniaFact]
    public async Task CloudIIIPage_SidetoneSwitch_ReachesTheHub()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var view = await Find<Cloud3AudioView>(window);
            var sidetone = await Find<ToggleSwitch>(view, t => t.Content as string == "Sidetone");
            var wanted = Hub.GetAudioInputMonitoringStatus(CloudIII) != true;
            sidetone.IsChecked = wanted;
            Assert.Equal(wanted, Hub.GetAudioInputMonitoringStatus(CloudIII));
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaTheory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task CloudIIIPage_NewEqualizer_IsMadeEditedSavedAndPicked(bool parametric)
    {
        var (window, content) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var view = await Find<Cloud3AudioView>(window);
            Click(await Find<Button>(view, b => b.Content as string == "New equalizer"));
            var card = await Find<Border>(window, b => b.Name == (parametric ? "PART_Advance" : "PART_Simple"));
            window.UpdateLayout();
            var point = card.TranslatePoint(new Point(card.Bounds.Width / 2, card.Bounds.Height / 2), window)!.Value;
            window.MouseDown(point, MouseButton.Left);
            window.MouseUp(point, MouseButton.Left);

            IEqualizerPreset preset;
            if (parametric)
            {
                var editor = Assert.IsType<AudioParametricEqualizerEditViewModel>(content.OverlayContentViewModel);
                var panel = await Find<AdvancedEqualizerPanel>(window);
                Assert.Equal(10, panel.EqualizerBands.Count);
                preset = editor.SelectedEqPreset!;
                panel.SelectedBand = panel.EqualizerBands[2];
                panel.GetVisualDescendants().OfType<NumericUpDown>().ElementAt(1).Value = -3;
                Click(await Find<Button>(window.GetVisualDescendants().OfType<AudioParametricEqualizerEditView>().Single(), b => b.Content as string == "Close"));
                Assert.Equal(-3, preset.BandsCollection[0][2].Gain);
            }
            else
            {
                var editor = Assert.IsType<AudioSimpleEqualizerEditViewModel>(content.OverlayContentViewModel);
                var panel = await Find<SimpleEqualizerPanel>(window);
                Assert.True(await TestEnvironment.Until(() => panel.GetVisualDescendants().OfType<BELDATIX.Controls.Sliders.BalanceSlider>().Count() == 10));
                preset = editor.SelectedEqPreset;
                panel.GetVisualDescendants().OfType<BELDATIX.Controls.Sliders.BalanceSlider>().ElementAt(3).MediumValue = 4;
                Click(await Find<Button>(window.GetVisualDescendants().OfType<AudioSimpleEqualizerEditView>().Single(), b => b.Content as string == "Close"));
                Assert.Equal(4, preset.BandsCollection[0][3].Gain);
            }

            Assert.Null(content.OverlayContentViewModel);
            var storage = StorageCenter.Instance.GetDeviceStorage(CloudIII)!.AllStorages.OfType<AudioStorageData>().Single();
            Assert.True(await TestEnvironment.Until(() => storage.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid == preset.Guid));
            Assert.Contains(preset, storage.EqualizerPresets);
            Assert.Equal(parametric ? EqualizerType.OutputParametric : EqualizerType.OutputSimple, preset.EqualizerType);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<Cloud3AudioView>()
                .SelectMany(v => v.GetVisualDescendants().OfType<BELDATIX.Controls.Collection.ListView>()).Any(l => l.SelectedItem == preset)), "the preset is not picked in the list");
        }
        finally
        {
            window.Close();
        }
    }
}

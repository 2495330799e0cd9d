/*
 * Maps each configuration feature to an icon URI, a localized display name, a new storage object,
 * and the pair of control and preview view models that edit it. CreateChildViewModels looks up the
 * feature's storage in the device's AllStorages, and if none is there it creates one, initialises
 * it and adds it. It then hands that instance to the view models, so a call leaves AllStorages
 * populated for later calls. The device settings storage picks hardware or software control
 * variants through IsHardwareMode. The device model selects model-specific view models for
 * ClutchTachi. Values with no mapping throw in every method, and the exception type differs per
 * method.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Configurations;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Models.Storages.Buttons;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.Models.Storages.Sensor;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Audios.Controls;
using BELDATIX.ViewModels.Buttons;
using BELDATIX.ViewModels.Buttons.ClutchTachi;
using BELDATIX.ViewModels.Keys;
using BELDATIX.ViewModels.Lights;
using BELDATIX.ViewModels.Lights.Controls;
using BELDATIX.ViewModels.Sensors;
using BELDATIX.ViewModels.Settings;
using BELDATIX.ViewModels.Settings.ClutchTachi;
using System;
using System.Linq;
using CommunicationHub;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Extensions
{
    internal static class ConfigFeatureExtension
    {
        /// <summary>
        /// Returns an avares resource URI for the feature's SVG icon in this assembly; a feature
        /// with no entry throws ArgumentOutOfRangeException rather than getting a fallback icon.
        /// </summary>
        internal static string GetSvgPath(this ConfigFeature feature)
        {
            return feature switch
            {
                ConfigFeature.Audios => "avares://BELDATIX/Assets/Icons/icon-device-config-audios.svg",
                ConfigFeature.AudioEngineSpatialSound => "avares://BELDATIX/Assets/Icons/icon-device-config-spatial-audio.svg",
                ConfigFeature.Lights => "avares://BELDATIX/Assets/Icons/icon-device-config-lights.svg",
                ConfigFeature.Keys => "avares://BELDATIX/Assets/Icons/icon-device-config-keys.svg",
                ConfigFeature.Sensor => "avares://BELDATIX/Assets/Icons/icon-device-config-sensor.svg",
                ConfigFeature.Buttons => "avares://BELDATIX/Assets/Icons/icon-device-config-buttons.svg",
                ConfigFeature.Calibration => "avares://BELDATIX/Assets/Icons/icon-device-config-calibration.svg",
                ConfigFeature.Settings => "avares://BELDATIX/Assets/Icons/icon-device-config-settings.svg",
                _ => throw new ArgumentOutOfRangeException(nameof(feature), $"No SVG path defined for {feature}")
            };
        }

        /// <summary>
        /// Takes the text from the Resources strings; Lights, Calibration and Buttons use their
        /// Subtitle entries, while the others use entries named after the feature.
        /// </summary>
        internal static string GetName(this ConfigFeature feature)
        {
            return feature switch
            {
                ConfigFeature.Audios => Resources.Audio,
                ConfigFeature.AudioEngineSpatialSound => Resources.SpatialAudio,
                ConfigFeature.Lights => Resources.LightsSubtitle,
                ConfigFeature.Keys => Resources.Keys,
                ConfigFeature.Sensor => Resources.Sensor,
                ConfigFeature.Settings => Resources.Settings,
                ConfigFeature.Calibration => Resources.CalibrationSubtitle,
                ConfigFeature.Buttons => Resources.ButtonsSubtitle,
                _ => throw new ArgumentOutOfRangeException(nameof(feature), $"No Name defined for {feature}")
            };
        }
        
        /// <summary>
        /// Returns a new storage object on every call and never calls Init on it, whereas
        /// CreateChildViewModels calls Init(deviceInfo) on each storage it creates; unsupported
        /// values throw ArgumentException.
        /// </summary>
        internal static IStorage GetStorageData(this ConfigFeature feature)
        {
            return feature switch
            {
                ConfigFeature.Audios => new AudioStorageData(),
                ConfigFeature.AudioEngineSpatialSound => new AudioEngineSpatialStorageData(),
                ConfigFeature.Lights => new LightStorageData(),
                ConfigFeature.Keys => new KeyStorageData(),
                ConfigFeature.Sensor => new SensorStorageData(),
                ConfigFeature.Buttons => new ButtonStorageData(),
                ConfigFeature.Calibration => new CalibrationStorageData(),
                ConfigFeature.Settings => new DeviceSettingsStorageData(),
                _ => throw new ArgumentException($"Unsupported feature: {feature}", nameof(feature))
            };
        }

        /// <summary>
        /// Before building the view models, each storage-backed case takes the first storage of the
        /// matching type from deviceStorage.AllStorages, or creates, initialises and adds one. This
        /// mutates deviceStorage, and a second call reuses that instance. Control view models
        /// usually receive the storage so edits land in the shared object; most previews receive
        /// only deviceInfo.
        /// </summary>
        internal static (ObservableObject ControlViewModel, ObservableObject PreviewViewModel) CreateChildViewModels(this ConfigFeature feature, DeviceInformation deviceInfo, DeviceStorageData deviceStorage)
        {
            // Shared by the Buttons and Calibration cases to record whether their storage had to
            // be created.
            bool isNullData;
            switch (feature)
            {
                case ConfigFeature.Audios:
                {
                    // If AllStorages holds several objects of one type, FirstOrDefault picks the
                    // earliest and the rest are ignored here.
                    var storages = deviceStorage.AllStorages.OfType<AudioStorageData>().FirstOrDefault();
                    if (storages == null)
                    {
                        storages = new AudioStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }
                    
                    // Device settings are only read here, never created; when they are missing,
                    // audio falls back to the software control view model.
                    var deviceSettings = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
                    storages = deviceStorage.AllStorages.OfType<AudioStorageData>().FirstOrDefault();
                    
                    ObservableObject controlViewModel, PreviewViewModel;
                    var configuration = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
                    // Hardware control needs both hardware mode in device settings and
                    // AudioFollowsControlMode in the model's audio configuration. For example,
                    // IsHardwareMode true on a model with AudioFollowsControlMode false still gets
                    // AudioSWControlViewModel. The preview is the same in both branches.
                    if (deviceSettings != null && deviceSettings.IsHardwareMode && configuration.AudioFollowsControlMode)
                    {
                        controlViewModel = AudioHWControlViewModel.Create(deviceInfo, storages);
                        PreviewViewModel = AudioPreviewViewModel.Create(deviceInfo);
                    }
                    else
                    {
                        controlViewModel = AudioSWControlViewModel.Create(deviceInfo, storages);
                        PreviewViewModel = AudioPreviewViewModel.Create(deviceInfo);
                    }

                    return (controlViewModel, PreviewViewModel);
                }

                case ConfigFeature.AudioEngineSpatialSound:
                {
                    // Spatial sound keeps its own storage type, separate from AudioStorageData,
                    // but reuses the plain audio preview and has no hardware/software split.
                    var storages = deviceStorage.AllStorages.OfType<AudioEngineSpatialStorageData>().FirstOrDefault();
                    if (storages == null)
                    {
                        storages = new AudioEngineSpatialStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }

                    storages = deviceStorage.AllStorages.OfType<AudioEngineSpatialStorageData>().FirstOrDefault();
                    var controlViewModel = AudioEngineSpatialControlViewModel.Create(deviceInfo, storages);
                    var PreviewViewModel = AudioPreviewViewModel.Create(deviceInfo);
                    return (controlViewModel, PreviewViewModel);
                }
                
                case ConfigFeature.Lights:
                {
                    var storages = deviceStorage.AllStorages.OfType<LightStorageData>().FirstOrDefault();
                    if (storages == null)
                    {
                        storages = new LightStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }

                    // As with audio, missing device settings are not created here and lead to the
                    // software variant below.
                    var deviceSettings = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
                    storages = deviceStorage.AllStorages.OfType<LightStorageData>().FirstOrDefault();

                    ObservableObject controlViewModel, PreviewViewModel;
                    // The model check comes first, so on ClutchTachi the hardware-mode setting is
                    // ignored. Neither view model there receives the LightStorageData, although
                    // the storage was still created and added above. Those classes are written
                    // with their full namespace because the unqualified LightPreviewViewModel
                    // resolves to the general class.
                    if (deviceInfo.DeviceModel == Products.ClutchTachi)
                    {
                        PreviewViewModel = ViewModels.Lights.ClutchTachi.LightPreviewViewModel.Create(deviceInfo);
                        controlViewModel = ViewModels.Lights.ClutchTachi.LightsControlViewModel.Create(deviceInfo);
                    }
                    else if (deviceSettings != null && deviceSettings.IsHardwareMode)
                    {
                        PreviewViewModel = LightPreviewViewModel.Create(deviceInfo);
                        controlViewModel = LightsHWControlViewModel.Create(deviceInfo, storages);
                    }
                    else
                    {
                        PreviewViewModel = LightPreviewViewModel.Create(deviceInfo);
                        controlViewModel = LightsSWControlViewModel.Create(deviceInfo, storages);
                    }

                    return (controlViewModel, PreviewViewModel);
                }

                case ConfigFeature.Keys:
                {
                    var storages = deviceStorage.AllStorages.OfType<KeyStorageData>().FirstOrDefault();
                    if (storages == null)
                    {
                        storages = new KeyStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }
                    
                    storages = deviceStorage.AllStorages.OfType<KeyStorageData>().FirstOrDefault();
                    // Control and preview receive the same KeyStorageData object, so both view
                    // models work on one instance rather than separate copies.
                    var controlViewModel = KeysControlViewModel.Create(deviceInfo, storages);
                    var PreviewViewModel = KeyPreviewViewModel.Create(deviceInfo, storages);
                    return (controlViewModel, PreviewViewModel);
                }

                case ConfigFeature.Sensor:
                {
                    var storages = deviceStorage.AllStorages.OfType<SensorStorageData>().FirstOrDefault();
                    if (storages == null)
                    {
                        storages = new SensorStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }

                    storages = deviceStorage.AllStorages.OfType<SensorStorageData>().FirstOrDefault();
                    // Unlike the audio and lights cases, this one creates and adds device settings
                    // when missing, so SensorControlViewModel always receives a settings object.
                    var deviceSettings = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
                    if (deviceSettings == null)
                    {
                        deviceSettings = new DeviceSettingsStorageData();
                        deviceSettings.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(deviceSettings);
                    }

                    var controlViewModel = SensorControlViewModel.Create(deviceInfo, storages, deviceSettings);
                    var PreviewViewModel = SensorPreviewViewModel.Create(deviceInfo);
                    return (controlViewModel, PreviewViewModel);
                }

                case ConfigFeature.Buttons:
                {
                    var storages = deviceStorage.AllStorages.OfType<ButtonStorageData>().FirstOrDefault();
                    isNullData = storages == null;
                    if (isNullData)
                    {
                        storages = new ButtonStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }

                    storages = deviceStorage.AllStorages.OfType<ButtonStorageData>().FirstOrDefault();
                    var controlViewModel = ButtonsControlViewModel.Create(deviceInfo, storages);
                    ObservableObject PreviewViewModel = null;
                    // The control is ButtonsControlViewModel for every model; only the preview
                    // differs: ButtonPreviewViewModel on ClutchTachi and GamePadPreviewViewModel
                    // elsewhere.
                    if (deviceInfo.DeviceModel == Products.ClutchTachi)
                    {
                        PreviewViewModel = ButtonPreviewViewModel.Create(deviceInfo);
                    }
                    else
                    {
                        PreviewViewModel = GamePadPreviewViewModel.Create(deviceInfo);
                    }
                    return (controlViewModel, PreviewViewModel);
                }

                case ConfigFeature.Calibration:
                {
                    var storages = deviceStorage.AllStorages.OfType<CalibrationStorageData>().FirstOrDefault();
                    isNullData = storages == null;
                    if (isNullData)
                    {
                        storages = new CalibrationStorageData();
                        storages.Init(deviceInfo);
                        deviceStorage.AllStorages.Add(storages);
                    }
                    
                    storages = deviceStorage.AllStorages.OfType<CalibrationStorageData>().FirstOrDefault();
                    // Calibration delegates the choice of view models to the model's calibration
                    // configuration. It passes the storage first and deviceInfo second, then
                    // unpacks the named tuple into the returned pair.
                    var deviceConfiguration = deviceInfo.DeviceModel.GetDeviceCalibrationConfiguration();
                    var viewmodels = deviceConfiguration.CreateChildViewModels(storages, deviceInfo);
                    return (viewmodels.ControlViewModel, viewmodels.PreviewViewModel);
                }

                case ConfigFeature.Settings:
                {
                    ObservableObject PreviewViewModel;
                    // On ClutchTachi no DeviceSettingsStorageData is looked up or created and
                    // neither view model gets a storage; other models get or create one for
                    // DeviceSettingsControlViewModel.
                    if (deviceInfo.DeviceModel == Products.ClutchTachi)
                    {
                        PreviewViewModel = SettingsPreviewViewModel.Create(deviceInfo);
                        var controlViewModel = SettingsViewModel.Create(deviceInfo);
                        return (controlViewModel, PreviewViewModel);
                    }
                    else
                    {
                        var storages = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
                        if (storages == null)
                        {
                            storages = new DeviceSettingsStorageData();
                            storages.Init(deviceInfo);
                            deviceStorage.AllStorages.Add(storages);
                        }

                        storages = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
                        var deviceConfiguration = deviceInfo.DeviceModel.GetDeviceSettingConfiguration();
                        // Here the preview comes from the model's settings configuration rather
                        // than a fixed class, so each model supplies its own preview view model.
                        PreviewViewModel = deviceConfiguration.GetPreviewViewModel(deviceInfo);
                        var controlViewModel = DeviceSettingsControlViewModel.Create(deviceInfo, storages);
                        return (controlViewModel, PreviewViewModel);
                    }
                }

                // Features absent from the switch throw NotImplementedException, a different type
                // from those thrown by the other mappings, so a handler for one will not catch the
                // others.
                default:
                    throw new NotImplementedException($"Configuration for {feature} is not implemented.");
            }
        }
    }
}

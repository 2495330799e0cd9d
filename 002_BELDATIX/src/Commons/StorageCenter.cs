/*
 * Keeps one process-wide AppStorage, saved as Base64-encoded JSON in preferences.json under the
 * roaming application-data folder. It also hands out per-device storage records from the current
 * profile. The constructor loads the file, or creates, initialises and saves a fresh AppStorage
 * when loading yields nothing, and runs version migration on loaded data. Device records are found
 * or created on request and migrated the first time they are fetched with an old version. Every
 * save rewrites the whole file, and virtual devices are stripped from the written copy so they
 * never reach disk.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Converters;
using BELDATIX.Common.Device;
using Avalonia.Threading;
using BELDATIX.Extensions;
using Serilog;
using BELDATIX.Messages;
using CommunityToolkit.Mvvm.Messaging;
using System.Linq;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
namespace BELDATIX.Commons;
internal class StorageCenter
{
    /// <summary>
    /// Lazy in its default mode builds the instance once, even under concurrent first access, so
    /// the file is read only on the first use of Instance.
    /// </summary>
    private static readonly Lazy<StorageCenter> _instance = new(() => new StorageCenter());
    public static StorageCenter Instance => _instance.Value;

    /// <summary>
    /// These are the target versions. Loaded app data below 1 and device records below 2 are
    /// upgraded step by step by the migration methods at the end of the class.
    /// </summary>
    public const int APP_STORAGE_VERSION = 1;
    public const int DEVICE_STORAGE_VERSION = 2;
    /// <summary>
    /// The field starts as the bare file name and the constructor replaces it with the full roaming
    /// path. LoadAppStorage still uses the bare name as a working-directory fallback.
    /// </summary>
    private readonly string _filePath = STORAGE_FILE_NAME;

    private const string STORAGE_FILE_NAME = "preferences.json";
    private readonly AppStorage _appStorage;

    /// <summary>
    /// TypeNameHandling.Auto writes $type only where a runtime type differs from the declared one,
    /// so polymorphic members survive a round trip. Replace makes deserialisation swap in
    /// collections read from the file instead of adding to collections a constructor already
    /// filled. The listed converters handle colour, lighting key, equaliser and calibration types.
    /// </summary>
    private readonly JsonSerializerSettings _serializerSettings = new()
    {
        TypeNameHandling = TypeNameHandling.Auto,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Converters =
        {
            new ColorItemConverter(),
            new LightKeyCodeBoolDictionaryConverter(),
            new EqualizerBandDTOConverter(),
            new EqualizerPresetDTOConverter(),
            new CalibrationStoragePresetBaseConverter()
        }
    };

    private StorageCenter()
    {
        // Sử dụng ApplicationData để tạo đường dẫn file
        _filePath = Path.Combine(CommonUtils.GetAppDataRoamingPath(), STORAGE_FILE_NAME);
        if (_appStorage == null)
        {
            // A missing file, non-Base64 text and unreadable JSON all give null here. The fresh
            // storage saved below then overwrites whatever was at the roaming path.
            var appStorage = LoadAppStorage();
            if (appStorage == null)
            {
                _appStorage = new AppStorage();
                _appStorage.Init();
                _appStorage.GetSettingsStorage();
                SaveAppStorage();
            }
            else
            {
                CheckAppVersionAndMigrate(appStorage);
                _appStorage = appStorage;
            }
        }
    }

    public AppStorage GetAppStorage() => _appStorage;
    /// <summary>
    /// Reads the roaming file. When only the bare name exists in the current working directory,
    /// that file is read instead. In either case the content must be Base64 of UTF-8 JSON.
    /// </summary>
    private AppStorage? LoadAppStorage()
    {
        var path = _filePath;
        // Nếu không tìm thấy file JSON mới, thử tìm file Base64 cũ
        if (File.Exists(STORAGE_FILE_NAME) && !File.Exists(path))
        {
            path = STORAGE_FILE_NAME;
        }

        if (File.Exists(path))
        {
            try
            {
                var json = File.ReadAllText(path);
                // Decoding has two layers: Base64 to UTF-8 text, then JSON to AppStorage with the
                // shared settings. A failure in either layer is printed and reported as null.
                var result = JsonConvert.DeserializeObject<AppStorage>(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(json)), _serializerSettings);
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading app storage: " + ex.Message);
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Writes the whole storage on every call. When the current profile holds virtual devices, a
    /// deep clone with those devices removed is serialised instead, so the in-memory profile keeps
    /// them while the file does not.
    /// </summary>
    public void SaveAppStorage()
    {
        try
        {
            var cloned = _appStorage;
            if (_appStorage.GetCurrentProfile().DeviceStorages.Any(x => x.IsVirtualDevice))
            {
                var deepCloned = _appStorage.DeepClone();
                // If the clone comes back null, the original is written, virtual devices included.
                if (deepCloned != null)
                {
                    var currentProfile = deepCloned.GetCurrentProfile();
                    currentProfile.DeviceStorages = new(currentProfile.DeviceStorages.Where(x => !x.IsVirtualDevice));
                    cloned = deepCloned;
                }
            }
            // Serialize dữ liệu
            var json = JsonConvert.SerializeObject(cloned, _serializerSettings);

            // The file holds Base64 text rather than raw JSON, which is the form LoadAppStorage
            // decodes.
            var result = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
            File.WriteAllText(_filePath, result);
        }
        catch (Exception ex)
        {
            // Write errors are printed and swallowed, so callers get no signal that the file was
            // not updated.
            Console.WriteLine("Error saving app storage: " + ex.Message);
        }
    }
    /// <summary>
    /// Produces plain JSON with the same settings as the file, without the Base64 layer.
    /// DeserializeAppStorage reads this form back.
    /// </summary>
    public string SerializeAppStorage(AppStorage storage)
    {
        return JsonConvert.SerializeObject(storage, _serializerSettings);
    }

    public AppStorage? DeserializeAppStorage(string json)
    {
        return JsonConvert.DeserializeObject<AppStorage>(json, _serializerSettings);
    }

    public DeviceStorageData? GetDeviceStorage(DeviceInformation deviceInfo)
    {
        return GetOrCreateDeviceStorage(deviceInfo);
    }
    /// <summary>
    /// Sends a DeviceMessage to whichever recipient registered for it under the token baseId, then
    /// resolves storage from the device info in the reply. With no reply, the result is null and no
    /// record is created.
    /// </summary>
    public DeviceStorageData? GetDeviceStorage(ulong baseId)
    {
        DeviceStorageData? result = null;
        var message = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new(), baseId);
        // Response may only be read after a reply has been given, so this check has to come first.
        if (message.HasReceivedResponse)
        {
            result = GetOrCreateDeviceStorage(message.Response.DeviceInfo);
        }

        return result;
    }

    private DeviceStorageData? GetOrCreateDeviceStorage(DeviceInformation deviceInfo)
    {
        var currentProfile = _appStorage.GetCurrentProfile();
        // An entry matches on DeviceId plus either an unset Version or the same DeviceModel. An
        // unversioned record with the right DeviceId therefore matches any model, while a
        // versioned record also needs the model to agree. The first match in list order wins.
        var deviceStorage = currentProfile.DeviceStorages.FirstOrDefault(x => (x.DeviceId == deviceInfo.DeviceId && x.Version is null) ||
                                                                    (x.DeviceId == deviceInfo.DeviceId && x.DeviceModel == deviceInfo.DeviceModel));

        if (deviceStorage == null)
        {
            // A new record is initialised from deviceInfo, added to the current profile and saved
            // at once. It is not put through migration here.
            deviceStorage = new DeviceStorageData();
            deviceStorage.Init(deviceInfo);
            currentProfile.DeviceStorages.Add(deviceStorage);
            SaveAppStorage();
        }
        else
        {
            // A missing display name is filled from the device model and saved straight away,
            // before any migration.
            if (deviceStorage.DeviceDisplayName == null)
            {
                deviceStorage.DeviceDisplayName = deviceInfo.DeviceModel.GetDisplayName();
                SaveAppStorage();
            }
            // A Version of null, 0 or 1 is below 2 and goes through migration, which saves the
            // file afterwards.
            if (deviceStorage.Version is null or < StorageCenter.DEVICE_STORAGE_VERSION)
            {
                CheckDeviceVersionAndMigrate(deviceStorage, deviceInfo);
            }
        }

        return deviceStorage;
    }

    #region check version app and device storage
    /// <summary>
    /// Kiểm tra phiên bản app storage và thực hiện migrate nếu có
    /// </summary>
    /// <param name="appStorage"></param>
    private void CheckAppVersionAndMigrate(AppStorage appStorage)
    {
        // Unversioned data counts as version 0, so the HasValue check below always passes.
        appStorage.Version ??= 0;

        if (appStorage.Version.HasValue)
        {
            if (StorageCenter.APP_STORAGE_VERSION > appStorage.Version.Value)
            {
                var upgradeActions = new Dictionary<int, Action<AppStorage>>
                {
                    [0] = storage => storage.UpgradeVersion0To1()
                };

                // Each upgrade action must raise Version, or this loop repeats the same step
                // forever. The loop stops at the first version with no entry: data at version 0
                // runs the 0 to 1 step and stops at 1.
                while (upgradeActions.TryGetValue(appStorage.Version.Value, out var upgradeAction))
                {
                    upgradeAction(appStorage);
                }
                SaveAppStorage();
            }
        }
    }

    /// <summary>
    /// Kiểm tra phiên bản device storage và thực hiện migrate nếu có
    /// </summary>
    /// <param name="deviceStorage"></param>
    /// <param name="deviceInfo"></param>
    private void CheckDeviceVersionAndMigrate(DeviceStorageData deviceStorage, DeviceInformation deviceInfo)
    {
        deviceStorage.Version ??= 0;

        if (deviceStorage.Version.HasValue)
        {
            if (StorageCenter.DEVICE_STORAGE_VERSION > deviceStorage.Version.Value)
            {
                // The steps chain. A record at version 0 runs 0 to 1 and then 1 to 2, and stops at
                // 2 because there is no entry for 2. A record at version 1 runs only the second
                // step.
                var upgradeActions = new Dictionary<int, Action<(DeviceStorageData, DeviceInformation)>>
                {
                    [0] = input => input.Item1.UpgradeVersion0To1(input.Item2),
                    [1] = input => input.Item1.UpgradeVersion1To2(input.Item2)
                };

                // As in app migration, every step must advance Version, or this loop never ends.
                while (upgradeActions.TryGetValue(deviceStorage.Version.Value, out var upgradeAction))
                {
                    upgradeAction((deviceStorage, deviceInfo));
                }

                // The save happens once, after all steps have run, and writes the whole app
                // storage.
                SaveAppStorage();
            }
        }
    }
    #endregion
}

/*
 * Collects static helpers used across the UI: fixed device descriptions, running work on the UI
 * thread, sizing a light grid from key positions, reading a FlatBuffers light frame into
 * point-to-color pairs, factories for key and calibration layout elements, app data folders,
 * bitmap loading, browser launch settings per OS, audio channel widths to spatial sound modes,
 * firmware version text, and two-way mapping between keyboard key codes and Avalonia physical
 * keys. The methods keep no mutable state of their own and work on their arguments, static
 * platform APIs and the default messenger. Only GetAppDataRoamingPath (which can create a folder)
 * and IsVirtualDevice (which sends a message) reach outside their inputs.
 */
using static System.Convert;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels;
using BELDATIX.Models.Keys;
using BELDATIX.Messages;
using CommunityToolkit.Mvvm.Messaging;
using CommunicationHub;
using Avalonia.Threading;
using BELDATIX.Common.Lights;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
using Action = System.Action;

namespace BELDATIX.Commons;

/// <summary>
/// Static and internal. Its only fields are the read-only device descriptions below, built once
/// when the type is first used.
/// </summary>
internal static class CommonUtils
{
    /// <summary>
    /// Keyboard description. Its base id comes from AppConstants.MOCK_BASE_ID. Every other
    /// description here takes a literal id, running from 7799077 to 7799081, one per category.
    /// </summary>
    internal static readonly DeviceInformation MOCK_KEYBOARD_INFO = new(
        baseId: AppConstants.MOCK_BASE_ID, 
        vid: 1008, 
        pid: 4000, 
        category: ProductCategory.Keyboard, 
        deviceModel: Products.KontrolTYM, 
        countryCode: CountryCode.KEY_105_NO, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: 
        [
            ConfigFeature.Keys, 
            ConfigFeature.Buttons
        ]);
    
    /// <summary>
    /// Mouse description. It is the only entry here that lists the Sensor feature.
    /// </summary>
    internal static readonly DeviceInformation MOCK_MOUSE_INFO = new(
        baseId: 7799077, 
        vid: 1008, 
        pid: 2967, 
        category: ProductCategory.Mouse, 
        deviceModel: Products.BELDATIX_Command, 
        countryCode: CountryCode.KEY_105_NO, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: [
            ConfigFeature.Keys, 
            ConfigFeature.Buttons, 
            ConfigFeature.Sensor
        ]);    
    
    /// <summary>
    /// Its category is MousePad, the one category IsDeviceAlive exempts from the wireless
    /// connection check. It lists five features, the most of any entry here, including Lights and
    /// both audio features.
    /// </summary>
    internal static readonly DeviceInformation MOCK_DAC_INFO = new(
        baseId: 7799078, 
        vid: 1008, 
        pid: 2238, 
        category: ProductCategory.MousePad, 
        deviceModel: Products.Kontrol_S500, 
        countryCode: CountryCode.KEY_104_TW, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: [
            ConfigFeature.Keys, 
            ConfigFeature.Buttons, 
            ConfigFeature.Lights, 
            ConfigFeature.Audios, 
            ConfigFeature.AudioEngineSpatialSound
        ]);    
    
    /// <summary>
    /// Gamepad description with CountryCode.Unknown, as with the microphone and headset entries. It
    /// is the only entry that lists Calibration.
    /// </summary>
    internal static readonly DeviceInformation MOCK_GAMEPAD_INFO = new(
        baseId: 7799079, 
        vid: 1008, 
        pid: 2241, 
        category: ProductCategory.Gamepad, 
        deviceModel: Products.TechMade_USB_Gamepad, 
        countryCode: CountryCode.Unknown, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: [
            ConfigFeature.Keys, 
            ConfigFeature.Calibration, 
            ConfigFeature.Calibration, 
            ConfigFeature.AudioEngineSpatialSound
        ]);
    
    /// <summary>
    /// Microphone description listing only the Keys and Lights features.
    /// </summary>
    internal static readonly DeviceInformation MOCK_MIC_INFO = new(
        baseId: 7799080, 
        vid: 1008, 
        pid: 3008, 
        category: ProductCategory.Microphone, 
        deviceModel: Products.BELDATIX_NS500, 
        countryCode: CountryCode.Unknown, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: [
            ConfigFeature.Keys, 
            ConfigFeature.Lights
        ]);    
    
    /// <summary>
    /// Headset description: Lights plus both audio features, without Buttons.
    /// </summary>
    internal static readonly DeviceInformation MOCK_HEADSET_INFO = new(
        baseId: 7799081, 
        vid: 1008, 
        pid: 2753, 
        category: ProductCategory.Headset, 
        deviceModel: Products.TechMade_TH500, 
        countryCode: CountryCode.Unknown, 
        skuColor: SKUColor.BlackBlack, 
        supportedFeatures: [
            ConfigFeature.Keys, 
            ConfigFeature.Lights, 
            ConfigFeature.Audios, 
            ConfigFeature.AudioEngineSpatialSound
        ]);
    
    /// <summary>
    /// Runs the action at once, and synchronously, when the caller is already on Avalonia's UI
    /// thread. Otherwise it queues the action there and returns without waiting. Callers off the UI
    /// thread must not assume the action has finished when this returns.
    /// </summary>
    internal static void RunOnUIThread(Action action)
    {
        if (Dispatcher.UIThread.CheckAccess())
        {
            action();
            return;
        }

        // The returned dispatcher operation is not awaited, so the caller continues right away.
        Dispatcher.UIThread.InvokeAsync(action);
    }
    
    /// <summary>
    /// Sizes the grid as the largest X and largest Y key position plus one, treating positions as
    /// zero-based. The bool values are ignored, so unselected keys count too. Example: keys at
    /// (0,0), (3,1) and (20,5) give 21 by 6. An empty dictionary makes this throw.
    /// </summary>
    public static (ushort Width, ushort Height) GetLightEngineSize(Dictionary<LightKeyCode, bool> selectedKeys)
    {
        var width = selectedKeys.Max(pair => pair.Key.Position.X) + 1;
        var height = selectedKeys.Max(pair => pair.Key.Position.Y) + 1;
        
        return ((ushort)width, (ushort)height);
    }
    
    
    /// <summary>
    /// Same sizing rule as the dictionary overload, but it reads positions only from elements whose
    /// Context is a LightKeyCode and skips all others. If no element qualifies, this throws.
    /// </summary>
    public static (ushort Width, ushort Height) GetLightEngineSize(ObservableCollection<LightElement> keyLayouts)
    {
        // The Where filter runs before the selector, so the null-forgiving cast only ever sees
        // LightKeyCode contexts.
        var width = keyLayouts.Where(item => item.Context is LightKeyCode).Max(item => ((LightKeyCode)item.Context!).Position.X) + 1;
        var height = keyLayouts.Where(item => item.Context is LightKeyCode).Max(item => ((LightKeyCode)item.Context!).Position.Y) + 1;
        
        return ((ushort)width, (ushort)height);
    }     
    
    /// <summary>
    /// Reads a FlatBuffers LightEngine message whose action is frame data and maps each position to
    /// its RGB color for preview drawing. Entries missing the item, its position or its color are
    /// skipped. A position that appears twice in one frame makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public static Dictionary<Point, Color> ConvertFrames(byte[] bytes)
    {
        var previewData = new Dictionary<Point, Color>();

        // FlatBuffers reads fields in place from this buffer, so each accessor below decodes only
        // what it touches.
        var buffer = new Google.FlatBuffers.ByteBuffer(bytes);
        var messageObj = LightEngine.Message.GetRootAsMessage(buffer);
        // The action union is read as FramesData, so the caller must pass a message whose action
        // is frame data.
        var framesData = messageObj.ActionAsFramesData();

        for (var i = 0; i < framesData.PositionColorLength; i++)
        {
            // Each entry and its nested position and color come back as nullable structs, hence
            // the three separate checks.
            var item = framesData.PositionColor(i);
            if (item == null)
            {
                continue;
            }

            var position = item.Value.Position;
            
            if (position == null)
            {
                continue;
            }
            
            var color = item.Value.Color;
            
            if (color == null)
            {
                continue;
            }
            
            // FromRgb gives full alpha, so every preview color is opaque. Example: an entry at
            // (4,2) with 255,0,0 becomes Point(4,2) mapped to opaque red.
            var avaColor = Color.FromRgb(color.Value.R,  color.Value.G, color.Value.B);
            var avaPoint = new Point(position.Value.X, position.Value.Y);
            
            previewData.Add(avaPoint, avaColor);
        }

        return previewData;        
    }
    
    /// <summary>
    /// Wraps any key code in a UnifiedKey, leaving the Fn layer accessible and the Fn layer name
    /// empty. A call that passes only keyCode and one bool binds here, because the next overload
    /// needs the second bool as well.
    /// </summary>
    public static Models.Keys.KeyAssignment CreateKeyAssignment(Object keyCode, bool isBaseLayerInaccessible = false, string? iconPath = null)
    {
        return new Models.Keys.KeyAssignment(new UnifiedKey(keyCode), isBaseLayerInaccessible, false, "", iconPath);
    }
    
    /// <summary>
    /// Full form of the overload above: it sets both layers' inaccessibility and the Fn layer name.
    /// </summary>
    public static Models.Keys.KeyAssignment CreateKeyAssignment(Object keyCode, bool isBaseLayerInaccessible, bool isFnLayerInaccessible, string fnLayerName = "", string? iconPath = null)
    {
        return new Models.Keys.KeyAssignment(new UnifiedKey(keyCode), isBaseLayerInaccessible, isFnLayerInaccessible, fnLayerName, iconPath);
    }

    /// <summary>
    /// Stores the code paired with its symbol name as a tuple target, the (KeyboardKeyCode, string)
    /// shape that TryParseKeyboardKeyCode also accepts. A string as the second argument selects
    /// this overload.
    /// </summary>
    public static Models.Keys.KeyAssignment CreateKeyAssignment(KeyboardKeyCode keyCode, string keySymbolName, bool isBaseLayerInaccessible = false, bool isFnLayerInaccessible = false, string fnLayerName = "", string? iconPath = null)
    {
        return new Models.Keys.KeyAssignment(new UnifiedKey((keyCode, keySymbolName)), isBaseLayerInaccessible, isFnLayerInaccessible, fnLayerName, iconPath);
    }

    /// <summary>
    /// Builds a drawable key from an assignment. The label is the original key's normal name, or
    /// its short name when setNormalName is false, and the icon also comes from the original key.
    /// IsInaccessible reads the Fn layer entry of KeyStatus, not the base layer.
    /// </summary>
    public static KeyElement CreateKeyElement(Point startPosition, Size size, Models.Keys.KeyAssignment keyAssignment, bool setNormalName = true, GuidePathSegment? guidePath = null)
    {
        return new KeyElement
        {
            StartPosition = startPosition,
            Size = size,
            Context = keyAssignment,
            DisplayName = setNormalName ? keyAssignment.OriginalKey.GetNormalName() : keyAssignment.OriginalKey.GetShortName(),
            IconPath = keyAssignment.OriginalKey.GetIconPath(),
            IsInaccessible = keyAssignment.KeyStatus[SwitchLayer.Fn].IsInaccessible,
            GuidePath = guidePath
        };
    }
    
    /// <summary>
    /// Variant for keys drawn from an SVG geometry path. It always uses the normal name, sets no
    /// guide path, and turns CanToggleDisable off.
    /// </summary>
    public static KeyElement CreateKeyElement(Point startPosition, Size size, Models.Keys.KeyAssignment keyAssignment, string geometrySvgPath)
    {
        return new KeyElement
        {
            StartPosition = startPosition,
            Size = size,
            Context = keyAssignment,
            DisplayName = keyAssignment.OriginalKey.GetNormalName(),
            IconPath = keyAssignment.OriginalKey.GetIconPath(),
            IsInaccessible = keyAssignment.KeyStatus[SwitchLayer.Fn].IsInaccessible,
            GeometrySvg = geometrySvgPath,
            CanToggleDisable = false
        };
    }
    
    /// <summary>
    /// Builds a calibration element straight from a UnifiedKey rather than an assignment, with
    /// rapid trigger on and press and release synced. A null actuationPoint is passed through
    /// unchanged, and scale and corner radius default to 1 and 0.
    /// </summary>
    public static CalibrationElement CreateCalibrationElement(Point startPosition, Size size, UnifiedKey key, bool setNormalName = true, GuidePathSegment? guidePath = null, double cornerRadius = 0, double scale = 1, double? actuationPoint = null)
    {
        return new CalibrationElement
        {
            StartPosition = startPosition,
            Size = size,
            ActuationPoint = actuationPoint,
            Context = key,
            DisplayName = setNormalName ? key.GetNormalName() : key.GetShortName(),
            IconPath = key.GetIconPath(),
            CornerRadius = cornerRadius,
            IsRapidTriggerEnabled = true,
            SyncRapidTriggerPressRelease = true,
            Scale = scale
        };
    }
    
    /// <summary>
    /// Same as the first CreateKeyElement plus a fill color. The default Color has every channel,
    /// alpha included, at zero, so omitting fillColor gives transparent black.
    /// </summary>
    public static KeyElement CreateKeyElementWithColor(Point startPosition, Size size, Models.Keys.KeyAssignment keyAssignment, bool setNormalName = true, GuidePathSegment? guidePath = null, Color fillColor = default)
    {
        return new KeyElement
        {
            StartPosition = startPosition,
            Size = size,
            Context = keyAssignment,
            DisplayName = setNormalName ? keyAssignment.OriginalKey.GetNormalName() : keyAssignment.OriginalKey.GetShortName(),
            IconPath = keyAssignment.OriginalKey.GetIconPath(),
            IsInaccessible = keyAssignment.KeyStatus[SwitchLayer.Fn].IsInaccessible,
            GuidePath = guidePath,
            FillColor = fillColor
        };
    }

    /// <summary>
    /// Joins the per-user local application data folder with the app folder name. Unlike the
    /// roaming path, this folder is not created here.
    /// </summary>
    public static string GetAppDataRootPath()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BELDATIX");
    }

    /// <summary>
    /// Roaming counterpart of the local path. It creates the folder on first use, so callers can
    /// write into the returned path at once.
    /// </summary>
    public static string GetAppDataRoamingPath()
    {
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BELDATIX");
        // CreateDirectory does nothing for an existing folder, so this check only saves a call.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }
    
    /// <summary>
    /// Loads an avares asset and decodes it scaled to decodeHeight pixels tall (156 by default),
    /// with width following the aspect ratio. A missing asset returns null without logging. Open or
    /// decode failures are logged as warnings and also return null, so callers need only a null
    /// check.
    /// </summary>
    internal static Bitmap? DecodeBitmapFromAsset(Uri uri, int decodeHeight = 156)
    {
        try
        {
            if (!AssetLoader.Exists(uri))
            {
                return null;
            }

            // The stream is disposed on return, after DecodeToHeight has produced the bitmap from
            // it.
            using var stream = AssetLoader.Open(uri);
            return Bitmap.DecodeToHeight(stream, decodeHeight, BitmapInterpolationMode.HighQuality);
        }
        catch (Exception ex)
        {
            Serilog.Log.Warning(ex, "Failed to decode bitmap from asset: {Uri}", uri);
            return null;
        }
    }
    
    /// <summary>
    /// Builds, but does not start, a process that opens an absolute http or https URL in the
    /// default browser. A null result means the URL or the OS was refused, and each refusal is
    /// logged as an error.
    /// </summary>
    public static ProcessStartInfo? GetLaunchBrowserProcessStartInfo(string url)
    {
        // TryCreate with UriKind.Absolute refuses relative or malformed input; for example, a bare
        // host with no scheme fails here.
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) || uri == null ||
            string.IsNullOrWhiteSpace(url))
        {
            Serilog.Log.Error($"URL format error: {url}");
            return null;
        }

        // Only http and https pass, so file, mailto and any other scheme never reach the launched
        // process.
        if (uri.Scheme != "http" && uri.Scheme != "https")
        {
            Serilog.Log.Error($"Scheme error: {uri.Scheme}");
            return null;
        }

        // These defaults serve Windows: with shell execute on, the URL itself is the file to open
        // and the shell hands it to the registered handler.
        var processStartInfo = new ProcessStartInfo
        {
            UseShellExecute = true,
            Verb = "open"
        };

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            processStartInfo.FileName = uri.ToString();
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            // On macOS, and on Linux below, the open or xdg-open command runs with the URL as its
            // argument, so shell execute is switched off and the command starts directly.
            processStartInfo.FileName = "open";
            processStartInfo.Arguments = uri.ToString();
            processStartInfo.UseShellExecute = false;
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            processStartInfo.FileName = "xdg-open";
            processStartInfo.Arguments = uri.ToString();
            processStartInfo.UseShellExecute = false;
        }
        else
        {
            // Any other OS gets no start info; the caller must handle the null.
            Serilog.Log.Error("OS not supported.");
            return null;
        }

        return processStartInfo;
    }

    /// <summary>
    /// Maps an input channel width to a spatial mode: 6 gives StereoVirtual51, 8 StereoVirtual71,
    /// 12 Headphone51, and any other width, 2 included, Headphone. Matching is exact float
    /// equality, so 6.0001 falls to the default.
    /// </summary>
    public static Controls.Composed.Audio.SpatialSoundType ConvertAudioEngineInputWidthToSpatialSoundType(float inputWidth)
    {
        return inputWidth switch
        {
            6f => Controls.Composed.Audio.SpatialSoundType.StereoVirtual51,
            8f => Controls.Composed.Audio.SpatialSoundType.StereoVirtual71,
            12f => Controls.Composed.Audio.SpatialSoundType.Headphone51,
            _ => Controls.Composed.Audio.SpatialSoundType.Headphone  //Headphone
        };
    }

    /// <summary>
    /// Chooses the mode mainly from the output width. inputWidth matters only when the output is
    /// 10, where it separates 5.1 surround (input 6) from 7.1 surround (any other input). Unmatched
    /// widths default to StereoVirtual71, whereas the input mapping defaults to Headphone. Example:
    /// input 6 with output 10 gives SurroundVirtual51; input 8 with output 10 gives
    /// SurroundVirtual71.
    /// </summary>
    public static Controls.Composed.Audio.SpatialSoundType
        ConvertAudioEngineOutputWidthToSpatialSoundType(float inputWidth, float outputWidth)
    {
        return outputWidth switch
        {
            2.0f => Controls.Composed.Audio.SpatialSoundType.Headphone,       //Normal Stereo mode
            6f => Controls.Composed.Audio.SpatialSoundType.StereoVirtual51,   //Virtual 5.1.
            8f => Controls.Composed.Audio.SpatialSoundType.StereoVirtual71,   //Virtual 7.1.
            10f when inputWidth == 6f => Controls.Composed.Audio.SpatialSoundType.SurroundVirtual51,    //Virtual 5.1
            10f => Controls.Composed.Audio.SpatialSoundType.SurroundVirtual71,    //Virtual 7.1.
            12f => Controls.Composed.Audio.SpatialSoundType.Headphone51,      //Headphone 5.1.
            _ => Controls.Composed.Audio.SpatialSoundType.StereoVirtual71
        };
    }
    
    /// <summary>
    /// Only wireless devices outside the MousePad category are checked against their wireless link.
    /// A null description, a wired device and a MousePad all count as alive. A wireless device with
    /// no WirelessInfo counts as not alive.
    /// </summary>
    public static bool IsDeviceAlive(DeviceInformation? _deviceInformation)
    {
        if (_deviceInformation is not null && _deviceInformation.IsWirelessProduct && _deviceInformation.Category != ProductCategory.MousePad)
        {
            return _deviceInformation.WirelessInfo?.IsConnected ?? false;
        }
            
        return true;
    }
    
    /// <summary>
    /// Returns null for null or empty input and for any failure, whether bad Base64 or undecodable
    /// image bytes. Unlike DecodeBitmapFromAsset, it logs nothing.
    /// </summary>
    public static Bitmap? Base64ToBitmap(string base64)
    {
        try
        {
            if (!string.IsNullOrEmpty(base64))
            {
                Byte[] bitmapData = System.Convert.FromBase64String(base64);
                using (var streamBitmap = new MemoryStream(bitmapData))
                {
                    // The Bitmap is built while the stream is open; the stream is disposed when
                    // the using block ends.
                    return new Bitmap(streamBitmap);
                }
            }

            return null;
        }
        catch
        {
            return null;
        }
    }
    
    
    /// <summary>
    /// True for the four D-pad directions only.
    /// </summary>
    public static bool IsMovementGamepadButton(GamePadDestinationKeyCode button)
    {
        return button is GamePadDestinationKeyCode.DPadUp or GamePadDestinationKeyCode.DPadDown or GamePadDestinationKeyCode.DPadLeft or GamePadDestinationKeyCode.DPadRight;
    }
    
    /// <summary>
    /// True for the four face buttons Y, B, A and X.
    /// </summary>
    public static bool IsActionGamepadButton(GamePadDestinationKeyCode button)
    {
        return button is GamePadDestinationKeyCode.Y or GamePadDestinationKeyCode.B or GamePadDestinationKeyCode.A or GamePadDestinationKeyCode.X;
    }
    
    /// <summary>
    /// True for the triggers and bumpers on both sides. None of the three groups shares a button
    /// with another.
    /// </summary>
    public static bool IsShoulderGamepadButton(GamePadDestinationKeyCode button)
    {
        return button is GamePadDestinationKeyCode.LeftTrigger or GamePadDestinationKeyCode.RightTrigger or GamePadDestinationKeyCode.RightBumper or GamePadDestinationKeyCode.LeftBumper;
    }
    
    /// <summary>
    /// Picks the primary or secondary firmware version from the device's working state and writes
    /// it as at least four uppercase hex digits, with a dot between each pair of digits. Example:
    /// 0x1A03 becomes "1A03" and then "1.A.0.3".
    /// </summary>
    public static string GetFirmwareVersion(DeviceInformation deviceInfo)
    {
        var firmwareVersion = deviceInfo.WorkingState == MainHIDSourceWorkingState.PrimaryDevice ? deviceInfo.PrimaryFirmwareVersion.ToString("X4") : deviceInfo.SecondaryFirmwareVersion.ToString("X4");
        
        return string.Join(".", firmwareVersion.ToCharArray());
    }

    /// <summary>
    /// Converts a raw value to the enum type named by targetType. It returns null when either
    /// argument is null or the name does not resolve to an enum. Type.GetType needs an
    /// assembly-qualified name for types outside the calling assembly and the core library.
    /// Enum.ToObject does not check that the value is a defined member, so 99 yields an undefined
    /// enum value, and a value of a non-integral type makes it throw.
    /// </summary>
    public static object? ResolveObjectToEnum(object? target, string targetType)
    {
        string? fullName = targetType;
        object? value = target;

        if (fullName is null || value is null) return null;
        
        Type? enumType = Type.GetType(fullName);
        
        // The IsEnum check keeps Enum.ToObject from throwing on a resolved type that is not an
        // enum.
        if (enumType is null || !enumType.IsEnum) return null;
        
        object resolvedValue = Enum.ToObject(enumType, value);
        
        return resolvedValue;        
    }
    
    public static string ParseFirmwareVersionToDisplayString(ushort version)
    {
        byte byte0 = (byte)((version >> 12) & 0x0F);
        byte byte1 = (byte)((version >> 8)  & 0x0F);
        byte byte2 = (byte)((version >> 4)  & 0x0F);
        byte byte3 = (byte)( version        & 0x0F);

        return $"{byte0}.{byte1}.{byte2}.{byte3}";
    }
    
    /// <summary>
    /// Builds the quick-select menu for a keyboard layout: reset, a divider, then all, WASD, QWER,
    /// number-row and arrow presets, plus a function-key preset. The layout is judged by its first
    /// element alone, whose context must be a UnifiedKey wrapping a plain KeyboardKeyCode. Anything
    /// else throws NotImplementedException, including an empty list, a KeyAssignment context or a
    /// key stored with its symbol name.
    /// </summary>
    internal static ObservableCollection<QuickSelectItem> GetQuickSelectItems(List<RenderElementBase> keyLayouts)
    {
        var result = new ObservableCollection<QuickSelectItem>();

        var firstKeyboardKeyCode = keyLayouts.FirstOrDefault()?.Context as UnifiedKey;

        if (firstKeyboardKeyCode is not null && firstKeyboardKeyCode.Target is KeyboardKeyCode)
        {
            var hasFunctionKey = keyLayouts.Any(x =>
            {
                var parentContext = x.Context as UnifiedKey;
                // Only a plain F1 target counts; a tuple (F1, name) target or a KeyAssignment
                // context does not add the function-key preset.
                return parentContext is { Target: KeyboardKeyCode.F1 };
            });
            
            result = new ObservableCollection<QuickSelectItem>
            {
                new()
                {
                    // Only the reset entry carries an icon and opts out of highlighting.
                    Action = QuickSelectAction.Reset,
                    SupportHighlight = false,
                    IconPath = "avares://BELDATIX/Assets/Icons/icon-button-selection.svg"
                },
                new()
                {
                    IsIntervalLine = true
                },
                new()
                {
                    Action = QuickSelectAction.All
                },
                new()
                {
                    Action = QuickSelectAction.KeyboardWASD
                },
                new()
                {
                    Action = QuickSelectAction.KeyboardQWER
                },
                new()
                {
                    Action = QuickSelectAction.KeyboardNumbers
                },
                new()
                {
                    Action = QuickSelectAction.KeyboardArrows
                }
            };

            // The function-key preset always goes last, after the arrows.
            if (hasFunctionKey)
            {
                result.Add(new QuickSelectItem()
                {
                    Action = QuickSelectAction.KeyboardFunctions
                });
            }
        }
        else
        {
            throw new NotImplementedException($"Unsupported CalibrationElement context type: {keyLayouts.FirstOrDefault()?.Context?.GetType().FullName}");            
        }
        
        return result;
    }
    
    /// <summary>
    /// Converts a KeyboardKeyCode value to its corresponding Avalonia PhysicalKey.
    /// </summary>
    /// <param name="keyCode">The keyboard key code to convert.</param>
    /// <returns>The corresponding Avalonia PhysicalKey enum value, or PhysicalKey.None if no mapping exists.</returns>
    internal static PhysicalKey ConvertKeyboardKeyCodeToPhysicalKey(KeyboardKeyCode keyCode)
    {
        // Every arm has a mirror in ConvertPhysicalKeyToKeyboardKeyCode, so each code listed here
        // converts back to itself. A new key needs adding to both switches. Some pairs differ in
        // name, such as Sysrq to PrintScreen, Compose to ContextMenu and Ro to IntlRo, while E1 to
        // E0 map to the main-row digits.
        return keyCode switch
        {
            KeyboardKeyCode.Unknown => PhysicalKey.None,
            KeyboardKeyCode.A => PhysicalKey.A,
            KeyboardKeyCode.B => PhysicalKey.B,
            KeyboardKeyCode.C => PhysicalKey.C,
            KeyboardKeyCode.D => PhysicalKey.D,
            KeyboardKeyCode.E => PhysicalKey.E,
            KeyboardKeyCode.F => PhysicalKey.F,
            KeyboardKeyCode.G => PhysicalKey.G,
            KeyboardKeyCode.H => PhysicalKey.H,
            KeyboardKeyCode.I => PhysicalKey.I,
            KeyboardKeyCode.J => PhysicalKey.J,
            KeyboardKeyCode.K => PhysicalKey.K,
            KeyboardKeyCode.L => PhysicalKey.L,
            KeyboardKeyCode.M => PhysicalKey.M,
            KeyboardKeyCode.N => PhysicalKey.N,
            KeyboardKeyCode.O => PhysicalKey.O,
            KeyboardKeyCode.P => PhysicalKey.P,
            KeyboardKeyCode.Q => PhysicalKey.Q,
            KeyboardKeyCode.R => PhysicalKey.R,
            KeyboardKeyCode.S => PhysicalKey.S,
            KeyboardKeyCode.T => PhysicalKey.T,
            KeyboardKeyCode.U => PhysicalKey.U,
            KeyboardKeyCode.V => PhysicalKey.V,
            KeyboardKeyCode.W => PhysicalKey.W,
            KeyboardKeyCode.X => PhysicalKey.X,
            KeyboardKeyCode.Y => PhysicalKey.Y,
            KeyboardKeyCode.Z => PhysicalKey.Z,
            KeyboardKeyCode.E1 => PhysicalKey.Digit1,
            KeyboardKeyCode.E2 => PhysicalKey.Digit2,
            KeyboardKeyCode.E3 => PhysicalKey.Digit3,
            KeyboardKeyCode.E4 => PhysicalKey.Digit4,
            KeyboardKeyCode.E5 => PhysicalKey.Digit5,
            KeyboardKeyCode.E6 => PhysicalKey.Digit6,
            KeyboardKeyCode.E7 => PhysicalKey.Digit7,
            KeyboardKeyCode.E8 => PhysicalKey.Digit8,
            KeyboardKeyCode.E9 => PhysicalKey.Digit9,
            KeyboardKeyCode.E0 => PhysicalKey.Digit0,
            KeyboardKeyCode.Enter => PhysicalKey.Enter,
            KeyboardKeyCode.Esc => PhysicalKey.Escape,
            KeyboardKeyCode.Backspace => PhysicalKey.Backspace,
            KeyboardKeyCode.Tab => PhysicalKey.Tab,
            KeyboardKeyCode.Space => PhysicalKey.Space,
            KeyboardKeyCode.Minus => PhysicalKey.Minus,
            KeyboardKeyCode.Equal => PhysicalKey.Equal,
            KeyboardKeyCode.Leftbrace => PhysicalKey.BracketLeft,
            KeyboardKeyCode.Rightbrace => PhysicalKey.BracketRight,
            KeyboardKeyCode.Backslash => PhysicalKey.Backslash,
            KeyboardKeyCode.Semicolon => PhysicalKey.Semicolon,
            KeyboardKeyCode.Apostrophe => PhysicalKey.Quote,
            KeyboardKeyCode.Grave => PhysicalKey.Backquote,
            KeyboardKeyCode.Comma => PhysicalKey.Comma,
            KeyboardKeyCode.Dot => PhysicalKey.Period,
            KeyboardKeyCode.Slash => PhysicalKey.Slash,
            KeyboardKeyCode.Capslock => PhysicalKey.CapsLock,
            KeyboardKeyCode.F1 => PhysicalKey.F1,
            KeyboardKeyCode.F2 => PhysicalKey.F2,
            KeyboardKeyCode.F3 => PhysicalKey.F3,
            KeyboardKeyCode.F4 => PhysicalKey.F4,
            KeyboardKeyCode.F5 => PhysicalKey.F5,
            KeyboardKeyCode.F6 => PhysicalKey.F6,
            KeyboardKeyCode.F7 => PhysicalKey.F7,
            KeyboardKeyCode.F8 => PhysicalKey.F8,
            KeyboardKeyCode.F9 => PhysicalKey.F9,
            KeyboardKeyCode.F10 => PhysicalKey.F10,
            KeyboardKeyCode.F11 => PhysicalKey.F11,
            KeyboardKeyCode.F12 => PhysicalKey.F12,
            KeyboardKeyCode.Sysrq => PhysicalKey.PrintScreen,
            KeyboardKeyCode.Scrolllock => PhysicalKey.ScrollLock,
            KeyboardKeyCode.Pause => PhysicalKey.Pause,
            KeyboardKeyCode.Insert => PhysicalKey.Insert,
            KeyboardKeyCode.Home => PhysicalKey.Home,
            KeyboardKeyCode.Pageup => PhysicalKey.PageUp,
            KeyboardKeyCode.Delete => PhysicalKey.Delete,
            KeyboardKeyCode.End => PhysicalKey.End,
            KeyboardKeyCode.Pagedown => PhysicalKey.PageDown,
            KeyboardKeyCode.Right => PhysicalKey.ArrowRight,
            KeyboardKeyCode.Left => PhysicalKey.ArrowLeft,
            KeyboardKeyCode.Down => PhysicalKey.ArrowDown,
            KeyboardKeyCode.Up => PhysicalKey.ArrowUp,
            KeyboardKeyCode.Numlock => PhysicalKey.NumLock,
            KeyboardKeyCode.Kpslash => PhysicalKey.NumPadDivide,
            KeyboardKeyCode.Kpasterisk => PhysicalKey.NumPadMultiply,
            KeyboardKeyCode.Kpminus => PhysicalKey.NumPadSubtract,
            KeyboardKeyCode.Kpplus => PhysicalKey.NumPadAdd,
            KeyboardKeyCode.Kpenter => PhysicalKey.NumPadEnter,
            KeyboardKeyCode.Kp1 => PhysicalKey.NumPad1,
            KeyboardKeyCode.Kp2 => PhysicalKey.NumPad2,
            KeyboardKeyCode.Kp3 => PhysicalKey.NumPad3,
            KeyboardKeyCode.Kp4 => PhysicalKey.NumPad4,
            KeyboardKeyCode.Kp5 => PhysicalKey.NumPad5,
            KeyboardKeyCode.Kp6 => PhysicalKey.NumPad6,
            KeyboardKeyCode.Kp7 => PhysicalKey.NumPad7,
            KeyboardKeyCode.Kp8 => PhysicalKey.NumPad8,
            KeyboardKeyCode.Kp9 => PhysicalKey.NumPad9,
            KeyboardKeyCode.Kp0 => PhysicalKey.NumPad0,
            KeyboardKeyCode.Kpdot => PhysicalKey.NumPadDecimal,
            KeyboardKeyCode.NonUsBackslash => PhysicalKey.IntlBackslash,
            KeyboardKeyCode.Compose => PhysicalKey.ContextMenu,
            KeyboardKeyCode.F13 => PhysicalKey.F13,
            KeyboardKeyCode.F14 => PhysicalKey.F14,
            KeyboardKeyCode.F15 => PhysicalKey.F15,
            KeyboardKeyCode.F16 => PhysicalKey.F16,
            KeyboardKeyCode.F17 => PhysicalKey.F17,
            KeyboardKeyCode.F18 => PhysicalKey.F18,
            KeyboardKeyCode.F19 => PhysicalKey.F19,
            KeyboardKeyCode.F20 => PhysicalKey.F20,
            KeyboardKeyCode.F21 => PhysicalKey.F21,
            KeyboardKeyCode.F22 => PhysicalKey.F22,
            KeyboardKeyCode.F23 => PhysicalKey.F23,
            KeyboardKeyCode.F24 => PhysicalKey.F24,
            KeyboardKeyCode.Ro => PhysicalKey.IntlRo,
            KeyboardKeyCode.Leftctrl => PhysicalKey.ControlLeft,
            KeyboardKeyCode.Leftshift => PhysicalKey.ShiftLeft,
            KeyboardKeyCode.Leftalt => PhysicalKey.AltLeft,
            KeyboardKeyCode.Leftmeta => PhysicalKey.MetaLeft,
            KeyboardKeyCode.Rightctrl => PhysicalKey.ControlRight,
            KeyboardKeyCode.Rightshift => PhysicalKey.ShiftRight,
            KeyboardKeyCode.Rightalt => PhysicalKey.AltRight,
            KeyboardKeyCode.Rightmeta => PhysicalKey.MetaRight,
            _ => PhysicalKey.None
        };
    }

    /// <summary>
    /// Reads the keyboard key code a layout element stands for: a UnifiedKey (a plain code or a
    /// code with its symbol name) or a KeyAssignment's original key. Any other context gives false.
    /// </summary>
    internal static bool TryParseKeyboardKeyCode(this object? context, out KeyboardKeyCode keyCode)
    {
        // As an extension on object?, a null or unrelated context reaches the default arm instead
        // of throwing.
        var target = context switch
        {
            UnifiedKey unifiedKey => unifiedKey.Target,
            Models.Keys.KeyAssignment keyAssignment => keyAssignment.OriginalKey.Target,
            _ => null
        };

        switch (target)
        {
            case KeyboardKeyCode code:
                keyCode = code;
                return true;
            // This case covers targets built by the CreateKeyAssignment overload that takes a
            // symbol name; the name itself is dropped.
            case (KeyboardKeyCode code, string):
                keyCode = code;
                return true;
            default:
                // Out parameters need a value on every path; this zero value means nothing when
                // false is returned.
                keyCode = default;
                return false;
        }
    }

    /// <summary>
    /// Converts an Avalonia PhysicalKey value to its corresponding KeyboardKeyCode.
    /// </summary>
    /// <param name="physicalKey">The Avalonia PhysicalKey to convert.</param>
    /// <returns>The corresponding KeyboardKeyCode, or KeyboardKeyCode.Unknown if no mapping exists.</returns>
    internal static KeyboardKeyCode ConvertPhysicalKeyToKeyboardKeyCode(PhysicalKey physicalKey)
    {
        // Inverse of ConvertKeyboardKeyCodeToPhysicalKey. Any physical key without an arm comes
        // back as Unknown, the same code that None maps to, so callers cannot tell the two apart.
        return physicalKey switch
        {
            PhysicalKey.None => KeyboardKeyCode.Unknown,
            PhysicalKey.A => KeyboardKeyCode.A,
            PhysicalKey.B => KeyboardKeyCode.B,
            PhysicalKey.C => KeyboardKeyCode.C,
            PhysicalKey.D => KeyboardKeyCode.D,
            PhysicalKey.E => KeyboardKeyCode.E,
            PhysicalKey.F => KeyboardKeyCode.F,
            PhysicalKey.G => KeyboardKeyCode.G,
            PhysicalKey.H => KeyboardKeyCode.H,
            PhysicalKey.I => KeyboardKeyCode.I,
            PhysicalKey.J => KeyboardKeyCode.J,
            PhysicalKey.K => KeyboardKeyCode.K,
            PhysicalKey.L => KeyboardKeyCode.L,
            PhysicalKey.M => KeyboardKeyCode.M,
            PhysicalKey.N => KeyboardKeyCode.N,
            PhysicalKey.O => KeyboardKeyCode.O,
            PhysicalKey.P => KeyboardKeyCode.P,
            PhysicalKey.Q => KeyboardKeyCode.Q,
            PhysicalKey.R => KeyboardKeyCode.R,
            PhysicalKey.S => KeyboardKeyCode.S,
            PhysicalKey.T => KeyboardKeyCode.T,
            PhysicalKey.U => KeyboardKeyCode.U,
            PhysicalKey.V => KeyboardKeyCode.V,
            PhysicalKey.W => KeyboardKeyCode.W,
            PhysicalKey.X => KeyboardKeyCode.X,
            PhysicalKey.Y => KeyboardKeyCode.Y,
            PhysicalKey.Z => KeyboardKeyCode.Z,
            PhysicalKey.Digit1 => KeyboardKeyCode.E1,
            PhysicalKey.Digit2 => KeyboardKeyCode.E2,
            PhysicalKey.Digit3 => KeyboardKeyCode.E3,
            PhysicalKey.Digit4 => KeyboardKeyCode.E4,
            PhysicalKey.Digit5 => KeyboardKeyCode.E5,
            PhysicalKey.Digit6 => KeyboardKeyCode.E6,
            PhysicalKey.Digit7 => KeyboardKeyCode.E7,
            PhysicalKey.Digit8 => KeyboardKeyCode.E8,
            PhysicalKey.Digit9 => KeyboardKeyCode.E9,
            PhysicalKey.Digit0 => KeyboardKeyCode.E0,
            PhysicalKey.Enter => KeyboardKeyCode.Enter,
            PhysicalKey.Escape => KeyboardKeyCode.Esc,
            PhysicalKey.Backspace => KeyboardKeyCode.Backspace,
            PhysicalKey.Tab => KeyboardKeyCode.Tab,
            PhysicalKey.Space => KeyboardKeyCode.Space,
            PhysicalKey.Minus => KeyboardKeyCode.Minus,
            PhysicalKey.Equal => KeyboardKeyCode.Equal,
            PhysicalKey.BracketLeft => KeyboardKeyCode.Leftbrace,
            PhysicalKey.BracketRight => KeyboardKeyCode.Rightbrace,
            PhysicalKey.Backslash => KeyboardKeyCode.Backslash,
            PhysicalKey.Semicolon => KeyboardKeyCode.Semicolon,
            PhysicalKey.Quote => KeyboardKeyCode.Apostrophe,
            PhysicalKey.Backquote => KeyboardKeyCode.Grave,
            PhysicalKey.Comma => KeyboardKeyCode.Comma,
            PhysicalKey.Period => KeyboardKeyCode.Dot,
            PhysicalKey.Slash => KeyboardKeyCode.Slash,
            PhysicalKey.CapsLock => KeyboardKeyCode.Capslock,
            PhysicalKey.F1 => KeyboardKeyCode.F1,
            PhysicalKey.F2 => KeyboardKeyCode.F2,
            PhysicalKey.F3 => KeyboardKeyCode.F3,
            PhysicalKey.F4 => KeyboardKeyCode.F4,
            PhysicalKey.F5 => KeyboardKeyCode.F5,
            PhysicalKey.F6 => KeyboardKeyCode.F6,
            PhysicalKey.F7 => KeyboardKeyCode.F7,
            PhysicalKey.F8 => KeyboardKeyCode.F8,
            PhysicalKey.F9 => KeyboardKeyCode.F9,
            PhysicalKey.F10 => KeyboardKeyCode.F10,
            PhysicalKey.F11 => KeyboardKeyCode.F11,
            PhysicalKey.F12 => KeyboardKeyCode.F12,
            PhysicalKey.PrintScreen => KeyboardKeyCode.Sysrq,
            PhysicalKey.ScrollLock => KeyboardKeyCode.Scrolllock,
            PhysicalKey.Pause => KeyboardKeyCode.Pause,
            PhysicalKey.Insert => KeyboardKeyCode.Insert,
            PhysicalKey.Home => KeyboardKeyCode.Home,
            PhysicalKey.PageUp => KeyboardKeyCode.Pageup,
            PhysicalKey.Delete => KeyboardKeyCode.Delete,
            PhysicalKey.End => KeyboardKeyCode.End,
            PhysicalKey.PageDown => KeyboardKeyCode.Pagedown,
            PhysicalKey.ArrowRight => KeyboardKeyCode.Right,
            PhysicalKey.ArrowLeft => KeyboardKeyCode.Left,
            PhysicalKey.ArrowDown => KeyboardKeyCode.Down,
            PhysicalKey.ArrowUp => KeyboardKeyCode.Up,
            PhysicalKey.NumLock => KeyboardKeyCode.Numlock,
            PhysicalKey.NumPadDivide => KeyboardKeyCode.Kpslash,
            PhysicalKey.NumPadMultiply => KeyboardKeyCode.Kpasterisk,
            PhysicalKey.NumPadSubtract => KeyboardKeyCode.Kpminus,
            PhysicalKey.NumPadAdd => KeyboardKeyCode.Kpplus,
            PhysicalKey.NumPadEnter => KeyboardKeyCode.Kpenter,
            PhysicalKey.NumPad1 => KeyboardKeyCode.Kp1,
            PhysicalKey.NumPad2 => KeyboardKeyCode.Kp2,
            PhysicalKey.NumPad3 => KeyboardKeyCode.Kp3,
            PhysicalKey.NumPad4 => KeyboardKeyCode.Kp4,
            PhysicalKey.NumPad5 => KeyboardKeyCode.Kp5,
            PhysicalKey.NumPad6 => KeyboardKeyCode.Kp6,
            PhysicalKey.NumPad7 => KeyboardKeyCode.Kp7,
            PhysicalKey.NumPad8 => KeyboardKeyCode.Kp8,
            PhysicalKey.NumPad9 => KeyboardKeyCode.Kp9,
            PhysicalKey.NumPad0 => KeyboardKeyCode.Kp0,
            PhysicalKey.NumPadDecimal => KeyboardKeyCode.Kpdot,
            PhysicalKey.IntlBackslash => KeyboardKeyCode.NonUsBackslash,
            PhysicalKey.ContextMenu => KeyboardKeyCode.Compose,
            PhysicalKey.F13 => KeyboardKeyCode.F13,
            PhysicalKey.F14 => KeyboardKeyCode.F14,
            PhysicalKey.F15 => KeyboardKeyCode.F15,
            PhysicalKey.F16 => KeyboardKeyCode.F16,
            PhysicalKey.F17 => KeyboardKeyCode.F17,
            PhysicalKey.F18 => KeyboardKeyCode.F18,
            PhysicalKey.F19 => KeyboardKeyCode.F19,
            PhysicalKey.F20 => KeyboardKeyCode.F20,
            PhysicalKey.F21 => KeyboardKeyCode.F21,
            PhysicalKey.F22 => KeyboardKeyCode.F22,
            PhysicalKey.F23 => KeyboardKeyCode.F23,
            PhysicalKey.F24 => KeyboardKeyCode.F24,
            PhysicalKey.IntlRo => KeyboardKeyCode.Ro,
            PhysicalKey.ControlLeft => KeyboardKeyCode.Leftctrl,
            PhysicalKey.ShiftLeft => KeyboardKeyCode.Leftshift,
            PhysicalKey.AltLeft => KeyboardKeyCode.Leftalt,
            PhysicalKey.MetaLeft => KeyboardKeyCode.Leftmeta,
            PhysicalKey.ControlRight => KeyboardKeyCode.Rightctrl,
            PhysicalKey.ShiftRight => KeyboardKeyCode.Rightshift,
            PhysicalKey.AltRight => KeyboardKeyCode.Rightalt,
            PhysicalKey.MetaRight => KeyboardKeyCode.Rightmeta,
            _ => KeyboardKeyCode.Unknown
        };
    }

    /// <summary>
    /// Returns false on every OS other than Windows, root processes included, because the only test
    /// is membership in the Windows Administrator role.
    /// </summary>
    internal static bool IsProcessElevated()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            return false;

        // Checks the current process token's identity for the built-in Administrators role.
        return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Asks whichever recipient is registered for DeviceMessage on the baseId channel of the
    /// default WeakReferenceMessenger. The result is false when nobody replies or when the reply's
    /// device is not virtual.
    /// </summary>
    internal static bool IsVirtualDevice(ulong baseId)
    {
        var deviceInformationResponse = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId);
        
        // Send runs handlers synchronously, so any reply is already set. HasReceivedResponse is
        // tested first because reading Response without a reply throws.
        return deviceInformationResponse.HasReceivedResponse && deviceInformationResponse.Response.DeviceInfo.IsVirtualDevice;
    }
}

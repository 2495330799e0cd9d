/*
 * Describes one keyboard model to the rest of the app through five configuration interfaces:
 * general panel flags, polling-rate settings, overview grid rows, RGB lighting, key remapping and
 * calibration. Callers pass a CountryCode. The private helpers Is67Keys and Is71Keys split every
 * layout builder three ways: a Japanese 71-key shape, six 67-key codes, and a fallback shape used
 * by every other code. The light, key and calibration builders add elements row by row from top to
 * bottom, so the returned collections list keys in the same order. The calibration presets call
 * GetCalibrationKeyLayout to find every key, and CreateChildViewModels links a calibration preview
 * and a control view model through one shared preview configuration. No fields are declared, so
 * calls share no state, and each collection-returning member builds a new collection every time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Common;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.General;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.ViewModels.Calibration;
using BELDATIX.ViewModels.Keys;
using BELDATIX.ViewModels.Lights;
using BELDATIX.ViewModels.Settings;
using LightKeyCode = BELDATIX.Common.Lights.LightKeyCode;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations.Keyboards;

/// <summary>
/// Computes every answer from constants and the country code it is given, so one instance can serve
/// any number of callers in any order. The regions below group members by interface. The light
/// builder uses one coordinate system: x from 37, 40-pixel keys, rows 42 high. The key and
/// calibration builders share another: x from 27, 55-pixel keys on a 58-pixel step. Moving a key
/// therefore means editing the light builder and the key and calibration builders separately.
/// </summary>
internal class Origins2Pro65Configuration : ILightConfiguration, 
                                            IKeyConfiguration,
                                            IGeneralConfiguration,
                                            ICalibrationConfiguration,
                                            ISettingConfiguration
{
   #region General Configuration

   /// <summary>
   /// Fixed to false; it does not depend on country, colour or any device state.
   /// </summary>
   public bool EnableBlurKeys => false;
   
   /// <summary>
   /// Fixed to true, so this configuration reports an Fn layer; the key layout below attaches
   /// fn-layer icon paths and extra text labels to many keys.
   /// </summary>
   public bool IsSupportedFnLayer => true;

   /// <summary>
   /// Expression-bodied, so every read allocates a new dictionary, and a caller that changes the
   /// result does not affect later reads. Only two placeholders are filled: the upper-left slot
   /// gets the device panel at 336 by 179 and the lower-left slot gets the polling-rate panel at
   /// 336 by 79, a stacked height of 179 + 79 = 258. Any other placeholder is simply absent, so
   /// lookups for it must cope with a missing key.
   /// </summary>
   public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new Dictionary<PlaceHolder, PanelInformation>
   {
      { PlaceHolder.UpperLeft, new PanelInformation { Panel = Panel.Device, PanelSize = new Size(336, 179) } },
      { PlaceHolder.LowerLeft, new PanelInformation { Panel = Panel.PollingRate, PanelSize = new Size(336, 79) } }
   };

   #endregion
   
   #region Settings
   
   /// <summary>
   /// The isDongle argument is never read, so the wired and dongle connections report the same four
   /// rates, in ascending order from 125 Hz to 1 kHz. Each call builds a new collection, so a
   /// caller that adds or removes rates changes only its own copy.
   /// </summary>
   public ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
      => [
         UniversalPollingRate.Rate125Hz,
         UniversalPollingRate.Rate250Hz,
         UniversalPollingRate.Rate500Hz,
         UniversalPollingRate.Rate1KHz];
   
   #endregion
   
   #region Overview Configuration

   /// <summary>
   /// Rebuilt on every read. Both audio-related sections are switched off. The grid gets seven rows
   /// fixed in pixels, totalling 19 + 9 + 20 + 8 + 72 + 8 + 20 = 156. Because every row uses
   /// GridUnitType.Pixel and none uses star sizing, the rows keep these heights however large the
   /// container is.
   /// </summary>
   public DevicePanelInformation DevicePanelInformation => new DevicePanelInformation
   {
      IsShowHear360 = false,
      IsShowWindowsSoundDevice = false,
      RowDefinitions = [
         new RowDefinition(new GridLength(19, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(9, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(20, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(8, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(72, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(8, GridUnitType.Pixel)),
         new RowDefinition(new GridLength(20, GridUnitType.Pixel))
         ]
   };
      
   #endregion
   
   #region Light Configuration

   /// <summary>
   /// Forwards the device information to LightPreviewViewModel.Create and returns its result
   /// unchanged, typed as the ObservableRecipient base.
   /// </summary>
   public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo) =>
      LightPreviewViewModel.Create(deviceInfo);

   /// <summary>
   /// Chooses the lighting background image by country code alone; skuColor is never read, so every
   /// colour variant shares one picture. Each listed 67- and 68-key code and KEY_71_JP has its own
   /// asset. Any other code, including values added to CountryCode later, falls to the discard arm
   /// and gets the US 67-key image.
   /// </summary>
   public Bitmap? GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
   {
      // The discard arm makes the switch exhaustive, so uri always holds a constructed Uri. Asset
      // file suffixes do not always repeat the enum suffix: KEY_67_AE maps to a file ending in AR
      // and KEY_68_SWISS to one ending in SW, so renaming assets needs care.
      var uri = countryCode switch
      {
         CountryCode.KEY_67_US => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_US.png"),
         CountryCode.KEY_67_RU => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_RU.png"),
         CountryCode.KEY_67_KR => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_KR.png"),
         CountryCode.KEY_67_TW => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_TW.png"),
         CountryCode.KEY_67_TH => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_TH.png"),
         CountryCode.KEY_67_AE => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_AR.png"),
         CountryCode.KEY_68_UK => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_UK.png"),
         CountryCode.KEY_68_DE => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_DE.png"),
         CountryCode.KEY_68_NO => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_NO.png"),
         CountryCode.KEY_68_FR => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_FR.png"),
         CountryCode.KEY_68_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_SW.png"),
         CountryCode.KEY_68_TU => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_TU.png"),
         CountryCode.KEY_68_ES => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_ES.png"),
         CountryCode.KEY_68_PT => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_68_PT.png"),
         CountryCode.KEY_71_JP => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_71_JP.png"),
         _ => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/LIGHT_67_US.png")
      };

      // Calls the GetBitmap extension on the chosen URI and returns whatever it produces, null
      // included, straight to the caller.
      return uri != null ? uri.GetBitmap() : null;
   }

   /// <summary>
   /// Builds the per-key light map for the lighting preview. Each LightElement has a pixel
   /// StartPosition and Size on the lighting image. Its LightKeyCode context pairs an LED key code
   /// with a grid point of (column, row). Rows 0 to 4 are added in order at y = 31.5, 90.5, 147.5,
   /// 205 and 262.5, and columns run from 1 to 16. Counting the branches, the 71-key shape yields
   /// 71 elements, the 67-key shape 69 (its bottom row has three space segments) and the fallback
   /// shape 70.
   /// </summary>
   public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
   {
      // New collection per call; insertion order is the order consumers see, row 0 first and left
      // to right within each row.
      var layouts = new ObservableCollection<LightElement>();

      // Top row. Only KEY_71_JP takes this branch; every other code, unknown ones included, takes
      // the else branch, where one wide Backspace replaces two keys.
      if (Is71Keys(countryCode))
      {

         // Escape is column 1. Column numbers rise with x at roughly 57.6 pixels per column: (901
         // - 37) / 15 = 57.6, giving 37, 94, 152, 210 and so on.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.ESC, new Point(1, 0)),
            FillColorSizeRate = 1.65
         });

         // Digits 1 to 0 take columns 2 to 11 in order, each a 40 by 42 box. Every light element
         // in this method uses a FillColorSizeRate of 1.65, except the two-row Enter of the other
         // shapes.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(94, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit1, new Point(2, 0)),
            FillColorSizeRate = 1.65
         });


         layouts.Add(new LightElement
         {
            StartPosition = new Point(152, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit2, new Point(3, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(210, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit3, new Point(4, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(267, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit4, new Point(5, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(325, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit5, new Point(6, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(382, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit6, new Point(7, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(440, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit7, new Point(8, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(497, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit8, new Point(9, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(555, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit9, new Point(10, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(612, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit0, new Point(11, 0)),
            FillColorSizeRate = 1.65
         });

         // Minus and Plus fill columns 12 and 13 in both branches, so the two top-row shapes
         // differ only at columns 14 and 15.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(670, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Minus, new Point(12, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(728, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Plus, new Point(13, 0)),
            FillColorSizeRate = 1.65
         });

         // The extra LED key K14 takes column 14 as a plain 40-pixel key at x 786. Backspace
         // therefore moves to its own 40-pixel slot at column 15 (x 844).
         layouts.Add(new LightElement
         {
            StartPosition = new Point(786, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K14, new Point(14, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(844, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Backspace, new Point(15, 0)),
            FillColorSizeRate = 1.65
         });

         // Delete is fixed at column 16 and x 901, the rightmost column, which every row ends on
         // in every shape.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Delete, new Point(16, 0)),
            FillColorSizeRate = 1.65
         });
      }
      else
      {
         // Top row for the 67-key and fallback shapes. The first thirteen keys repeat the Japanese
         // branch with identical positions, so a change to any of them must be made in both
         // branches.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.ESC, new Point(1, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(94, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit1, new Point(2, 0)),
            FillColorSizeRate = 1.65
         });


         layouts.Add(new LightElement
         {
            StartPosition = new Point(152, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit2, new Point(3, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(210, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit3, new Point(4, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(267, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit4, new Point(5, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(325, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit5, new Point(6, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(382, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit6, new Point(7, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(440, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit7, new Point(8, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(497, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit8, new Point(9, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(555, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit9, new Point(10, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(612, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Digit0, new Point(11, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(670, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Minus, new Point(12, 0)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(728, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Plus, new Point(13, 0)),
            FillColorSizeRate = 1.65
         });

         // Backspace spans 97 pixels, from x 786 to 883, covering the two 40-pixel slots the
         // Japanese row gives K14 and Backspace (786 to 826 and 844 to 884). It is registered at
         // column 14, and column 15 gets no element in this row.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(786, 31.5),
            Size = new Size(97, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Backspace, new Point(14, 0)),
            FillColorSizeRate = 1.65
         });

         // Delete keeps column 16, so this branch adds 15 elements, against 16 for the Japanese
         // row.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 31.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Delete, new Point(16, 0)),
            FillColorSizeRate = 1.65
         });
      }

      // Second row. Only the six 67-key codes take the first branch. KEY_71_JP is not among them,
      // so it takes the else branch with the 68-key codes and gets the two-row Enter.
      if (Is67Keys(countryCode))
      {
         // Tab is 68 pixels wide at column 1 and Q starts at column 3; column 2 has no element in
         // this row in either branch.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 90.5),
            Size = new Size(68, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Tab, new Point(1, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(123, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Q, new Point(3, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(181, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.W, new Point(4, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(239, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.E, new Point(5, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(296, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.R, new Point(6, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(354, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.T, new Point(7, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(411, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Y, new Point(8, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(469, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.U, new Point(9, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(526, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.I, new Point(10, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(584, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.O, new Point(11, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(641, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.P, new Point(12, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(699, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.BracketOpen, new Point(13, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(757, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.BracketClose, new Point(14, 1)),
            FillColorSizeRate = 1.65
         });

         // The 67-key row ends with a 69-pixel Backslash at column 15 running from x 814 to 883,
         // the same right edge as the wide Backspace above it. Home follows at column 16.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(814, 90.5),
            Size = new Size(69, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Backslash, new Point(15, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Home, new Point(16, 1)),
            FillColorSizeRate = 1.65
         });
      }
      else
      {
         // Tab through the closing bracket repeat the 67-key branch exactly; only column 15
         // differs.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 90.5),
            Size = new Size(68, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Tab, new Point(1, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(123, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Q, new Point(3, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(181, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.W, new Point(4, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(239, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.E, new Point(5, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(296, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.R, new Point(6, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(354, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.T, new Point(7, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(411, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Y, new Point(8, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(469, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.U, new Point(9, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(526, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.I, new Point(10, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(584, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.O, new Point(11, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(641, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.P, new Point(12, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(699, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.BracketOpen, new Point(13, 1)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(757, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.BracketClose, new Point(14, 1)),
            FillColorSizeRate = 1.65
         });

         // Enter spans two rows: its box starts at y 90.5 and is 100 pixels tall, ending at 190.5,
         // past the bottom of the next row's keys (147.5 + 42 = 189.5). It alone sets a
         // GeometryPath string, and it uses a FillColorSizeRate of 1.8. It is registered once, at
         // column 15 of row 1, so the next row in this shape has no element at column 15.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(814, 90.5),
            Size = new Size(69, 100),
            Context = new LightKeyCode(global::Common.LedKeyCode.Enter, new Point(15, 1)),
            GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v23A1.5 1.5 0 0 0 2 26.5h2A4.5 4.5 0 0 1 8.5 31v29a1.5 1.5 0 0 0 1.5 1.5h29a1.5 1.5 0 0 0 1.5-1.5V2z",
            FillColorSizeRate = 1.8
         });

         // Home stays at column 16 in both branches, giving 15 elements per branch in this row.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 90.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Home, new Point(16, 1)),
            FillColorSizeRate = 1.65
         });
      }

      // Third row. Again only the 67-key codes take the first branch; the Japanese and fallback
      // shapes share the else branch.
      if (Is67Keys(countryCode))
      {
         // Caps is 83 pixels wide at column 1 and A starts at column 3. The letters of this row
         // therefore sit 15 pixels right of the row above (138 versus 123).
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 147.5),
            Size = new Size(83, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Caps, new Point(1, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(138, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.A, new Point(3, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(195, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.S, new Point(4, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(253, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.D, new Point(5, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(310, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.F, new Point(6, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(368, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.G, new Point(7, 2)),
            FillColorSizeRate = 1.65
         });


         layouts.Add(new LightElement
         {
            StartPosition = new Point(425, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.H, new Point(8, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(483, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.J, new Point(9, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(540, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K, new Point(10, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(598, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.L, new Point(11, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(655, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Semicolon, new Point(12, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(713, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SingleQuote, new Point(13, 2)),
            FillColorSizeRate = 1.65
         });

         // The 67-key shape puts its Enter on this row as a 112-pixel key at column 14, from x 771
         // to 883, because its row above used Backslash rather than a tall Enter.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(771, 147.5),
            Size = new Size(112, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Enter, new Point(14, 2)),
            FillColorSizeRate = 1.65
         });

         // Page Up closes the row at column 16, making 14 elements in this branch.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.PageUp, new Point(16, 2)),
            FillColorSizeRate = 1.65
         });
      }
      else
      {
         // Caps through the quote key repeat the 67-key branch exactly; the shapes differ from
         // column 14 on.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 147.5),
            Size = new Size(83, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Caps, new Point(1, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(138, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.A, new Point(3, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(195, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.S, new Point(4, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(253, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.D, new Point(5, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(310, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.F, new Point(6, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(368, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.G, new Point(7, 2)),
            FillColorSizeRate = 1.65
         });


         layouts.Add(new LightElement
         {
            StartPosition = new Point(425, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.H, new Point(8, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(483, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.J, new Point(9, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(540, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K, new Point(10, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(598, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.L, new Point(11, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(655, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Semicolon, new Point(12, 2)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(713, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SingleQuote, new Point(13, 2)),
            FillColorSizeRate = 1.65
         });

         // In place of Enter, the LED key K42 takes one 40-pixel slot at column 14 (x 771). The
         // space to its right belongs to the two-row Enter added in the previous row.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(771, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K42, new Point(14, 2)),
            FillColorSizeRate = 1.65
         });

         // Page Up again at column 16; this branch also adds 14 elements.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 147.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.PageUp, new Point(16, 2)),
            FillColorSizeRate = 1.65
         });
      }

      // Fourth row, with three branches checked in order: the Japanese shape, then the 67-key
      // codes, then the fallback for everything else. No code satisfies both helpers, so at most
      // one branch can match.
      if (Is71Keys(countryCode))
      {
         // Left Shift is 98 pixels here, narrower than the 112 of the 67-key shape, so Z starts at
         // x 152 instead of 167.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 205),
            Size = new Size(98, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftShift, new Point(1, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(152, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Z, new Point(3, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(209, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.X, new Point(4, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(267, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.C, new Point(5, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(325, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.V, new Point(6, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(383, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.B, new Point(7, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(440, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.N, new Point(8, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(498, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.M, new Point(9, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(554, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Comma, new Point(10, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(612, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Dot, new Point(11, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(669, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Slash, new Point(12, 3)),
            FillColorSizeRate = 1.65
         });

         // The extra LED key K56 sits at column 13, before a 40-pixel Right Shift at column 14.
         // This row is the only one of the three branches to fill columns 13 through 16 with
         // single-width keys.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(728, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K56, new Point(13, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(785, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.RightShift, new Point(14, 3)),
            FillColorSizeRate = 1.65
         });

         // Up and Page Down at columns 15 and 16 have the same coordinates in all three branches
         // of this row.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(843, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Up, new Point(15, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.PageDn, new Point(16, 3)),
            FillColorSizeRate = 1.65
         });
      }
      else if(Is67Keys(countryCode))
      {
         // Left Shift spans 112 pixels from x 37, and Z starts at column 3 (x 167).
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 205),
            Size = new Size(112, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftShift, new Point(1, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(167, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Z, new Point(3, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(224, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.X, new Point(4, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(282, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.C, new Point(5, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(339, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.V, new Point(6, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(397, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.B, new Point(7, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(454, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.N, new Point(8, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(512, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.M, new Point(9, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(569, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Comma, new Point(10, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(627, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Dot, new Point(11, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(684, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Slash, new Point(12, 3)),
            FillColorSizeRate = 1.65
         });

         // Right Shift is 83 pixels wide, from x 742 to 825, and registered at column 13; column
         // 14 gets no element in this shape.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(742, 205),
            Size = new Size(83, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.RightShift, new Point(13, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(843, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Up, new Point(15, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.PageDn, new Point(16, 3)),
            FillColorSizeRate = 1.65
         });
      }
      else
      {
         // Fallback fourth row: Left Shift shrinks to 54 pixels so that an extra key fits at
         // column 2.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 205),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftShift, new Point(1, 3)),
            FillColorSizeRate = 1.65
         });

         // K45 occupies column 2 at x 109. Z still starts at x 167 as in the 67-key branch, so
         // only the shift area differs between the two.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(109, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K45, new Point(2, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(167, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Z, new Point(3, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(224, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.X, new Point(4, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(282, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.C, new Point(5, 3)),
            FillColorSizeRate = 1.65
         });

         // From V onward the x positions are one pixel further right than in the 67-key branch
         // (340 versus 339). Each is a separate literal, not computed from a formula.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(340, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.V, new Point(6, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(398, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.B, new Point(7, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(455, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.N, new Point(8, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(513, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.M, new Point(9, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(569, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Comma, new Point(10, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(627, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Dot, new Point(11, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(684, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Slash, new Point(12, 3)),
            FillColorSizeRate = 1.65
         });

         // Right Shift has the same 83-pixel box and column 13 as in the 67-key shape.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(742, 205),
            Size = new Size(83, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.RightShift, new Point(13, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(843, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Up, new Point(15, 3)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 205),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.PageDn, new Point(16, 3)),
            FillColorSizeRate = 1.65
         });
      }

      // Bottom row. Only KEY_71_JP takes the first branch; the 67-key and fallback shapes share
      // the else branch.
      if (Is71Keys(countryCode))
      {
         // Control and Windows are 54 pixels wide at columns 1 and 2, and Alt skips to column 4.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftCtrl, new Point(1, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(109, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftWin, new Point(2, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(180, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftAlt, new Point(4, 4)),
            FillColorSizeRate = 1.65
         });

         // K131, K132 and K133 are LED key codes used only in this branch. Around a single
         // SpaceCenter at column 7, they stand where the other shapes have the outer space
         // segments and Right Alt.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(253, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K131, new Point(5, 4)),
            FillColorSizeRate = 1.65
         });

         // A single 227-pixel SpaceCenter from x 311 to 538 at column 7; columns 6, 8 and 9 get no
         // element.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(311, 262.5),
            Size = new Size(227, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SpaceCenter, new Point(7, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(555, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K132, new Point(10, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(612, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.K133, new Point(11, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(683, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Fn, new Point(12, 4)),
            FillColorSizeRate = 1.65
         });

         // Left, Down and Right take columns 14 to 16. Column 13 has no element in this row in
         // either branch.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(785, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Left, new Point(14, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(843, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Down, new Point(15, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Right, new Point(16, 4)),
            FillColorSizeRate = 1.65
         });
      }
      else
      {
         // Shared bottom row for the 67-key and fallback shapes: 11 elements, Fn included.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(37, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftCtrl, new Point(1, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(109, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftWin, new Point(2, 4)),
            FillColorSizeRate = 1.65
         });

         // Alt is placed one pixel further right than in the Japanese branch (181 versus 180); the
         // literals are independent.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(181, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.LeftAlt, new Point(4, 4)),
            FillColorSizeRate = 1.65
         });

         // The space bar is split into three 103-pixel segments at columns 5, 7 and 10 (x 253, 372
         // and 491). Each segment is its own element with its own LED key code, so the bar has
         // three light elements.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(253, 262.5),
            Size = new Size(103, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SpaceLeft, new Point(5, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(372, 262.5),
            Size = new Size(103, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SpaceCenter, new Point(7, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(491, 262.5),
            Size = new Size(103, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.SpaceRight, new Point(10, 4)),
            FillColorSizeRate = 1.65
         });

         // Right Alt takes column 11, and a 55-pixel Fn follows at column 12.
         layouts.Add(new LightElement
         {
            StartPosition = new Point(613, 262.5),
            Size = new Size(54, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.RightAlt, new Point(11, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(684, 262.5),
            Size = new Size(55, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Fn, new Point(12, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(785, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Left, new Point(14, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(843, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Down, new Point(15, 4)),
            FillColorSizeRate = 1.65
         });

         layouts.Add(new LightElement
         {
            StartPosition = new Point(901, 262.5),
            Size = new Size(40, 42),
            Context = new LightKeyCode(global::Common.LedKeyCode.Right, new Point(16, 4)),
            FillColorSizeRate = 1.65
         });
      }

      // Returned in insertion order. Within any one shape, each LED key code appears only once.
      return layouts;
   }

   /// <summary>
   /// The nine software lighting effects offered for this model, as a new collection on every call.
   /// Effect types not listed here are not offered by this configuration.
   /// </summary>
   public ObservableCollection<EffectType> GetSupportSWEffects() =>
   [
      EffectType.Solid,
      EffectType.Breathing,
      EffectType.Neon,
      EffectType.Gilead,
      EffectType.AllUp,
      EffectType.Vortex,
      EffectType.Rain,
      EffectType.SineWave,
      EffectType.Heartbeat
   ];

   #endregion

   #region Key Configuration

   /// <summary>
   /// Returns one image for every country code and SKU colour; both parameters are ignored. The URI
   /// is always constructed, so the result is whatever GetBitmap yields for it.
   /// </summary>
   public Bitmap? GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
   {
      // The asset name is the same for all layouts; the Japanese, 67-key and 68-key positions
      // below are all drawn over this one image.
      var uri = new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/KEY_ALL.png");

      return uri != null ? uri.GetBitmap() : null;
   }

   /// <summary>
   /// Builds the remapping view. Each KeyElement comes from CommonUtils.CreateKeyElement with a
   /// top-left point, a size and a key assignment. Keys sit on a 58-pixel step, x at 27, 85, 143
   /// and so on and y at 28.5, 86.5, 144.5, 202.5 and 260.5, with 55-pixel keys leaving 3-pixel
   /// gaps. The three shapes yield exactly 71, 67 and 68 elements.
   /// </summary>
   public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
   {
      // New collection; elements are appended row by row, left to right.
      var layouts = new ObservableCollection<KeyElement>();

      // Top row. The Japanese shape has an extra Yen key, so Backspace takes a single 55-pixel
      // slot there.
      if (Is71Keys(countryCode))
      {
         // CreateKeyAssignment takes a key code and two flags, and here optionally a text label
         // and an icon path. Most keys pass false for both flags; the other combinations are noted
         // where they occur.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc, false, false)));

         // E1 to E3 pass true as the second flag, unlike E4 onward. The string after the flags, F1
         // and the like, is carried with the assignment as a text label.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(85, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "F1")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(143, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "F2")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(201, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "F3")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(259, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, false, "F4")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(317, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, false, "F5")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(375, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, false, "F6")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(433, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, false, "F7")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(491, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, false, "F8")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(549, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, false, "F9")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(607, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, false, "F10")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(665, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus, false, false, "F11")));

         // Equal and Yen are narrowed to 53 pixels (723 to 776 and 780 to 833) so both fit before
         // Backspace at 837. Their symbol name is looked up from KeyboardSymbolHelper for the
         // given country code.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(723, 28.5), 
            new Size(53, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode), false, false, "F12")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(780, 28.5), 
            new Size(53, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Yen, countryCode), false, false)));

         // Backspace takes an ordinary 55-pixel slot at x 837 in this shape, ending at 892.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace, false, false)));

         // Delete gets an icon path as a named argument, because the label argument before it is
         // not supplied.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Delete, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
      }
      else
      {
         // Non-Japanese top row: 15 keys, with Equal back at full 55-pixel width.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(85, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "F1")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(143, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "F2")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(201, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "F3")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(259, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, false, "F4")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(317, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, false, "F5")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(375, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, false, "F6")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(433, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, false, "F7")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(491, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, false, "F8")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(549, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, false, "F9")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(607, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, false, "F10")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(665, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus, false, false, "F11")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(723, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode), false, false,"F12")));

         // Backspace spans 111 pixels, from x 781 to 892, the same right edge as the Japanese
         // Backspace (837 + 55). Both shapes therefore end the row at the same spot on the shared
         // image.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(781, 28.5), 
            new Size(111, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 28.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Delete, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
      }

      // Second row. The 67-key codes take the first branch; the Japanese and fallback codes share
      // the two-row-Enter branch.
      if (Is67Keys(countryCode))
      {
         // Tab is 79 pixels, so Q starts at 109, three pixels after Tab ends (27 + 79 = 106).
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 86.5), 
            new Size(79, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(109, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(167, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(225, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(283, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(341, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(399, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(457, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(515, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(573, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(631, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P, false, false)));

         // Both bracket keys take a country-dependent symbol name from KeyboardSymbolHelper, plus
         // icon paths for brightness down and brightness up.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(689, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(747, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));

         // Backslash is 87 pixels wide, from 805 to 892, matching the right edge of the wide
         // Backspace above.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(805, 86.5), 
            new Size(87, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backslash, false, false)));

         // Home carries END as its text label.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Home, false, false, "END")));
      }
      else
      {
         // Tab through the closing bracket repeat the 67-key branch exactly.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 86.5), 
            new Size(79, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(109, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(167, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(225, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(283, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(341, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(399, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(457, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(515, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(573, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(631, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(689, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(747, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));

         // Enter spans two rows: it starts at y 86.5 and is 113 pixels tall, ending at 199.5 =
         // 144.5 + 55, the bottom of the next row. It is held in a variable because GeometryPath
         // is assigned after construction, not passed to CreateKeyElement.
         var enterKey = CommonUtils.CreateKeyElement(
            new Point(805, 86.5), 
            new Size(87, 113),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter, false, false));
         // This key alone gets a GeometryPath. The identical string is also set in
         // GetCalibrationKeyLayout, so a change to the Enter outline must be made in both places.
         enterKey.GeometryPath =
            "M10.2715 1.02002H79.0723C80.7603 1.02002 81.9964 1.02043 82.9717 1.1001C83.9413 1.17932 84.6094 1.33455 85.1689 1.61963C86.2037 2.14691 87.045 2.98818 87.5723 4.02295C87.8573 4.58245 88.0126 5.25062 88.0918 6.22021C88.1715 7.19553 88.1719 8.43157 88.1719 10.1196V104.907C88.1719 106.597 88.1716 107.835 88.0918 108.812C88.0124 109.783 87.8568 110.451 87.5713 111.011C87.0431 112.047 86.2002 112.888 85.1641 113.415C84.6039 113.699 83.9354 113.854 82.9648 113.932C81.9882 114.011 80.75 114.01 79.0596 114.007L29.2598 113.939C27.5734 113.937 26.3384 113.934 25.3643 113.853C24.3959 113.773 23.7287 113.617 23.1699 113.332C22.1368 112.804 21.2969 111.963 20.7705 110.929C20.4859 110.37 20.331 109.702 20.252 108.734C20.1724 107.76 20.1719 106.525 20.1719 104.838V65.9058C20.1719 64.2958 20.1724 63.0594 20.0947 62.0708C20.0166 61.0766 19.8567 60.2904 19.5146 59.5884C18.8738 58.2733 17.8084 57.2129 16.4902 56.5786C15.7865 56.24 14.9994 56.0844 14.0049 56.0112C13.0158 55.9385 11.7789 55.9446 10.1689 55.9526C8.54324 55.9607 7.35281 55.9662 6.41211 55.897C5.47677 55.8282 4.83062 55.6878 4.28711 55.4263C3.17166 54.8895 2.26979 53.9922 1.72754 52.8794C1.46337 52.3373 1.31956 51.6921 1.24609 50.7573C1.1722 49.8169 1.17188 48.6256 1.17188 46.9995V10.1196C1.17188 8.43157 1.17229 7.19553 1.25195 6.22021C1.33117 5.25062 1.4864 4.58245 1.77148 4.02295C2.29877 2.98818 3.14004 2.14691 4.1748 1.61963C4.73431 1.33455 5.40248 1.17932 6.37207 1.1001C7.34738 1.02043 8.58343 1.02002 10.2715 1.02002Z";
         // This Enter covers the slot from x 805 in both rows, so the next row in this shape adds
         // no Enter of its own.
         layouts.Add(enterKey);

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 86.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Home, false, false, "END")));
      }

      // Third row. The 67-key shape puts its Enter here; the other shapes put NonUsHash below the
      // two-row Enter.
      if (Is67Keys(countryCode))
      {
         // Caps Lock is 98 pixels, so A begins at 128 (27 + 98 + 3).
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 144.5), 
            new Size(98, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(128, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(186, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(244, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(302, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(360, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(418, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(476, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(534, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K, false, false)));

         // L, Semicolon and Apostrophe carry icon paths for media previous, play/pause and next,
         // in both branches of this row.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(592, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(650, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(708, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));

         // Enter is 126 pixels wide, from 766 to 892, ending at the shared 892 right edge.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(766, 144.5), 
            new Size(126, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter, false, false)));

         // Page Up carries INS as its text label.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup, false, false, "INS")));
      }
      else
      {
         // Caps Lock through Apostrophe repeat the 67-key branch, icons included.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 144.5), 
            new Size(98, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(128, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(186, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(244, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(302, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(360, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(418, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(476, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(534, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(592, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(650, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(708, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));

         // NonUsHash occupies one slot at x 766, with a country-dependent symbol name; to its
         // right lies the Enter added in the previous row.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(766, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsHash, countryCode), false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 144.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup, false, false, "INS")));
      }

      // Fourth row, with three branches in order: the Japanese shape, then the 67-key codes, then
      // the fallback shape.
      if (Is71Keys(countryCode))
      {
         // Left Shift is 110 pixels, so Z starts at 140.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 202.5), 
            new Size(110, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(140, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(198, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(256, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(314, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(372, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(430, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(488, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M, false, false)));

         // Comma, Dot and Slash carry icon paths for volume down, volume up and mute in all three
         // branches of this row.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(546, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(604, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(662, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));

         // Ro appears only in the Japanese shape, between Slash and Right Shift, and its symbol
         // name is looked up per country.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(720, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Ro,
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Ro, countryCode), false, false)));

         // Right Shift passes true as the second flag and a profile icon path. This call also
         // passes an extra false to CreateKeyElement after the assignment. At 56 pixels it spans
         // 778 to 834.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(778, 202.5), 
            new Size(56, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"),
            false));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up, false, false)));

         // Page Down carries PRNT as its label. Up and Page Down have the same coordinates in all
         // three shapes.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
      }
      else if (Is67Keys(countryCode))
      {
         // Left Shift is 122 pixels, which moves Z to 152.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 202.5), 
            new Size(122, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(152, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(210, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(268, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(326, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(384, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(442, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(500, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(558, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(616, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(674, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));

         // Right Shift spans 102 pixels, from 732 to 834, the same right edge as the Japanese
         // Right Shift. It also passes the extra false to CreateKeyElement.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(732, 202.5), 
            new Size(102, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"),
            false));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
      }
      else
      {
         // Fallback fourth row: Left Shift is only 70 pixels, making room for NonUsBackslash at x
         // 100.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 202.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift, false, false)));

         // NonUsBackslash takes its symbol name from KeyboardSymbolHelper, like the other
         // country-dependent keys.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(100, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsBackslash, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsBackslash, countryCode), false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(158, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(216, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(274, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(332, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(390, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(448, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(506, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(564, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));

         // From Dot onward the x positions carry half pixels (622.5, 680.5, 738.5), and Right
         // Shift is 95.5 wide, so it still ends at 738.5 + 95.5 = 834. The calibration layout
         // repeats these fractional values.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(622.5, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(680.5, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, 
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));

         // In this shape the Right Shift call passes no extra argument to CreateKeyElement after
         // the assignment.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(738.5, 202.5), 
            new Size(95.5, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true,
               iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 202.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
      }

      // Bottom row. Only the Japanese shape has the conversion keys; the other shapes share one
      // branch.
      if (Is71Keys(countryCode))
      {
         // Control, Windows (Leftmeta) and Alt are 70 pixels each, at 27, 100 and 173.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 260.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(100, 260.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(173, 260.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt, false, false)));

         // Noconvert and Convert flank a 241-pixel space bar running from 304 to 545.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(246, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Noconvert, false, false)));

         // Space passes true as its second flag and SPACE as its label, the same in both branches.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(304, 260.5), 
            new Size(241, 55), 
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true,"SPACE")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(548, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Convert, false, false)));

         // Katakanahiragana takes a country-dependent symbol name and is 70 pixels wide.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(606, 260.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Katakanahiragana, 
               KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Katakanahiragana, countryCode), false, false)));

         // Fn is the only key that passes true for both flags, with FN as its label; this holds in
         // both branches.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(679, 260.5), 
            new Size(70, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));

         // The arrow keys have the same coordinates in both branches of this row.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(778, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right, false, false)));
      }
      else
      {
         // Control, Windows and Alt are 71 pixels each, at 27, 101 and 175, one pixel wider than
         // in the Japanese shape.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(27, 260.5), 
            new Size(71, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(101, 260.5), 
            new Size(71, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(175, 260.5), 
            new Size(71, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt, false, false)));

         // A single 353-pixel space bar from 249 to 602. Unlike the light layout, the key layout
         // has one Space element, so this row has 9 keys and the 67-key shape totals 67.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(249, 260.5), 
            new Size(353, 55), 
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true,"SPACE")));

         // Right Alt at 605 and Fn at 679 each take 71 pixels.
         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(605, 260.5), 
            new Size(71, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightalt, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(679, 260.5), 
            new Size(71, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(778, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(837, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down, false, false)));

         layouts.Add(CommonUtils.CreateKeyElement(
            new Point(895, 260.5), 
            new Size(55, 55),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right, false, false)));
      }

      // Returned in row order, one element per key code within each shape.
      return layouts;
   }

   /// <summary>
   /// The five key-action categories offered for remapping, as a new collection each call.
   /// </summary>
   public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes() =>
      [
         KeyActionType.KeysAndButtons,
         KeyActionType.Layer,
         KeyActionType.Media,
         KeyActionType.DpiLock,
         KeyActionType.ProfileLock
      ];

   /// <summary>
   /// True for exactly six codes. The 68-key codes, KEY_71_JP and any code not in this list take
   /// the fallback branches of the layout builders.
   /// </summary>
   private static bool Is67Keys(CountryCode countryCode)
   {
      return countryCode is CountryCode.KEY_67_US or CountryCode.KEY_67_RU or CountryCode.KEY_67_KR or CountryCode.KEY_67_TW or CountryCode.KEY_67_TH or CountryCode.KEY_67_AE;
   }

   /// <summary>
   /// True only for KEY_71_JP. It shares no code with Is67Keys, so in the if / else-if chains at
   /// most one branch matches.
   /// </summary>
   private static bool Is71Keys(CountryCode countryCode)
   {
      return countryCode is CountryCode.KEY_71_JP;
   }

   #endregion
   
   #region Calibration Configuration
   
   /// <summary>
   /// Calibration reuses the key view's single image, so country code and colour are ignored here
   /// too.
   /// </summary>
   public Bitmap? GetCalibrationLayoutImage(CountryCode countryCode, SKUColor skuColor)
   {
      return GetKeyLayoutImage(countryCode, skuColor);
   }

   /// <summary>
   /// Forwards to CommonUtils.CreateCalibrationElement, keeping the many calls below short.
   /// </summary>
   private static CalibrationElement CreateCalibrationElement(Point position, Size size, UnifiedKey key)
   {
      return CommonUtils.CreateCalibrationElement(position, size, key);
   }

   /// <summary>
   /// Mirrors GetKeyLayout position for position and size for size, but each element carries only a
   /// UnifiedKey built from the key code, with no labels or icons. The shapes hold 71, 67 and 68
   /// elements. Both preset builders below walk this collection to pick the keys that get storage
   /// entries, so adding or removing an element here changes those presets too.
   /// </summary>
   public ObservableCollection<CalibrationElement> GetCalibrationKeyLayout(CountryCode countryCode)
   {
      // New collection, filled in the same row order as the key layout.
      var layouts = new ObservableCollection<CalibrationElement>();

      // Japanese top row, with Yen and a narrowed Equal as in the key layout.
      if (Is71Keys(countryCode))
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Esc)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(85, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E1)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(143, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E2)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(201, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E3)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(259, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E4)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(317, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E5)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(375, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E6)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(433, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E7)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(491, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E8)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(549, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E9)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(607, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E0)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(665, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Minus)));

         // The 53-pixel Equal and Yen keep the Japanese top row within the shared 892 right edge.
         layouts.Add(
            CreateCalibrationElement(
               new Point(723, 28.5), 
               new Size(53, 55),
               new UnifiedKey(KeyboardKeyCode.Equal)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(780, 28.5), 
               new Size(53, 55),
               new UnifiedKey(KeyboardKeyCode.Yen)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Backspace)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Delete)));
      }
      else
      {
         // Non-Japanese top row: 15 elements, ending in a 111-pixel Backspace.
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Esc)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(85, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E1)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(143, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E2)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(201, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E3)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(259, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E4)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(317, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E5)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(375, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E6)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(433, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E7)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(491, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E8)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(549, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E9)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(607, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E0)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(665, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Minus)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(723, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Equal)));

         // Backspace runs from 781 to 892, matching the key layout exactly.
         layouts.Add(
            CreateCalibrationElement(
               new Point(781, 28.5), 
               new Size(111, 55),
               new UnifiedKey(KeyboardKeyCode.Backspace)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 28.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Delete)));
      }

      // Second row. The 67-key codes end with Backslash; the other codes get the two-row Enter.
      if (Is67Keys(countryCode))
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 86.5), 
               new Size(79, 55),
               new UnifiedKey(KeyboardKeyCode.Tab)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(109, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Q)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(167, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.W)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(225, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(283, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.R)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(341, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.T)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(399, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Y)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(457, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.U)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(515, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.I)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(573, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.O)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(631, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.P)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(689, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Leftbrace)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(747, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Rightbrace)));

         // Backslash is 87 pixels, ending at 892.
         layouts.Add(
            CreateCalibrationElement(
               new Point(805, 86.5), 
               new Size(87, 55),
               new UnifiedKey(KeyboardKeyCode.Backslash)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Home)));
      }
      else
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 86.5), 
               new Size(79, 55),
               new UnifiedKey(KeyboardKeyCode.Tab)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(109, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Q)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(167, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.W)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(225, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.E)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(283, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.R)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(341, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.T)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(399, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Y)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(457, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.U)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(515, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.I)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(573, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.O)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(631, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.P)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(689, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Leftbrace)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(747, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Rightbrace)));

         // Enter is 113 pixels tall and covers this row and the next (86.5 + 113 = 199.5). Its
         // GeometryPath is the same string as in GetKeyLayout and is set after creation.
         var enterKey = CreateCalibrationElement(
            new Point(805, 86.5), 
            new Size(87, 113),
            new UnifiedKey(KeyboardKeyCode.Enter));
         enterKey.GeometryPath =
            "M10.2715 1.02002H79.0723C80.7603 1.02002 81.9964 1.02043 82.9717 1.1001C83.9413 1.17932 84.6094 1.33455 85.1689 1.61963C86.2037 2.14691 87.045 2.98818 87.5723 4.02295C87.8573 4.58245 88.0126 5.25062 88.0918 6.22021C88.1715 7.19553 88.1719 8.43157 88.1719 10.1196V104.907C88.1719 106.597 88.1716 107.835 88.0918 108.812C88.0124 109.783 87.8568 110.451 87.5713 111.011C87.0431 112.047 86.2002 112.888 85.1641 113.415C84.6039 113.699 83.9354 113.854 82.9648 113.932C81.9882 114.011 80.75 114.01 79.0596 114.007L29.2598 113.939C27.5734 113.937 26.3384 113.934 25.3643 113.853C24.3959 113.773 23.7287 113.617 23.1699 113.332C22.1368 112.804 21.2969 111.963 20.7705 110.929C20.4859 110.37 20.331 109.702 20.252 108.734C20.1724 107.76 20.1719 106.525 20.1719 104.838V65.9058C20.1719 64.2958 20.1724 63.0594 20.0947 62.0708C20.0166 61.0766 19.8567 60.2904 19.5146 59.5884C18.8738 58.2733 17.8084 57.2129 16.4902 56.5786C15.7865 56.24 14.9994 56.0844 14.0049 56.0112C13.0158 55.9385 11.7789 55.9446 10.1689 55.9526C8.54324 55.9607 7.35281 55.9662 6.41211 55.897C5.47677 55.8282 4.83062 55.6878 4.28711 55.4263C3.17166 54.8895 2.26979 53.9922 1.72754 52.8794C1.46337 52.3373 1.31956 51.6921 1.24609 50.7573C1.1722 49.8169 1.17188 48.6256 1.17188 46.9995V10.1196C1.17188 8.43157 1.17229 7.19553 1.25195 6.22021C1.33117 5.25062 1.4864 4.58245 1.77148 4.02295C2.29877 2.98818 3.14004 2.14691 4.1748 1.61963C4.73431 1.33455 5.40248 1.17932 6.37207 1.1001C7.34738 1.02043 8.58343 1.02002 10.2715 1.02002Z";
         layouts.Add(enterKey);

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 86.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Home)));
      }

      // Third row. The 67-key Enter is 126 pixels wide here; the other shapes add NonUsHash.
      if (Is67Keys(countryCode))
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 144.5), 
               new Size(98, 55),
               new UnifiedKey(KeyboardKeyCode.Capslock)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(128, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.A)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(186, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.S)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(244, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.D)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(302, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.F)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(360, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.G)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(418, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.H)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(476, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.J)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(534, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.K)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(592, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.L)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(650, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Semicolon)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(708, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Apostrophe)));

         // Enter runs from 766 to 892, as in the key layout.
         layouts.Add(
            CreateCalibrationElement(
               new Point(766, 144.5), 
               new Size(126, 55),
               new UnifiedKey(KeyboardKeyCode.Enter)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Pageup)));
      }
      else
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 144.5), 
               new Size(98, 55),
               new UnifiedKey(KeyboardKeyCode.Capslock)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(128, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.A)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(186, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.S)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(244, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.D)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(302, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.F)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(360, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.G)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(418, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.H)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(476, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.J)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(534, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.K)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(592, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.L)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(650, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Semicolon)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(708, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Apostrophe)));

         // NonUsHash appears in the Japanese and fallback shapes, at the spot where the 67-key
         // Enter begins.
         layouts.Add(
            CreateCalibrationElement(
               new Point(766, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.NonUsHash)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 144.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Pageup)));
      }

      // Fourth row, with the same three branches in the same order as GetKeyLayout.
      if (Is71Keys(countryCode))
      {
         // Left Shift is 110 pixels, so Z starts at 140.
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 202.5), 
               new Size(110, 55),
               new UnifiedKey(KeyboardKeyCode.Leftshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(140, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Z)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(198, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.X)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(256, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.C)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(314, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.V)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(372, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.B)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(430, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.N)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(488, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.M)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(546, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Comma)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(604, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Dot)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(662, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Slash)));

         // Ro appears only in the Japanese shape.
         layouts.Add(
            CreateCalibrationElement(
               new Point(720, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Ro)));

         // Right Shift is 56 pixels, ending at 834 like the other shapes.
         layouts.Add(
            CreateCalibrationElement(
               new Point(778, 202.5), 
               new Size(56, 55),
               new UnifiedKey(KeyboardKeyCode.Rightshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Up)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Pagedown)));
      }
      else if (Is67Keys(countryCode))
      {
         // Left Shift is 122 pixels wide in the 67-key shape.
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 202.5), 
               new Size(122, 55),
               new UnifiedKey(KeyboardKeyCode.Leftshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(152, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Z)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(210, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.X)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(268, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.C)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(326, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.V)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(384, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.B)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(442, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.N)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(500, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.M)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(558, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Comma)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(616, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Dot)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(674, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Slash)));

         // Right Shift spans 102 pixels, from 732 to 834.
         layouts.Add(
            CreateCalibrationElement(
               new Point(732, 202.5), 
               new Size(102, 55),
               new UnifiedKey(KeyboardKeyCode.Rightshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Up)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Pagedown)));
      }
      else
      {
         // The fallback shape adds NonUsBackslash after a 70-pixel Left Shift.
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 202.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Leftshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(100, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.NonUsBackslash)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(158, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Z)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(216, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.X)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(274, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.C)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(332, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.V)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(390, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.B)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(448, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.N)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(506, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.M)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(564, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Comma)));

         // These half-pixel positions match GetKeyLayout exactly; both views are drawn over the
         // same image.
         layouts.Add(
            CreateCalibrationElement(
               new Point(622.5, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Dot)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(680.5, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Slash)));

         // Right Shift is 95.5 wide, ending at 834 as in the key layout.
         layouts.Add(
            CreateCalibrationElement(
               new Point(738.5, 202.5), 
               new Size(95.5, 55),
               new UnifiedKey(KeyboardKeyCode.Rightshift)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Up)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 202.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Pagedown)));
      }

      // Bottom row. The Japanese shape has eleven elements, including Noconvert, Convert and
      // Katakanahiragana; the others have nine.
      if (Is71Keys(countryCode))
      {
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 260.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Leftctrl)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(100, 260.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Leftmeta)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(173, 260.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Leftalt)));

         // Noconvert and Convert exist only in this branch, so only Japanese layouts get
         // calibration entries for them.
         layouts.Add(
            CreateCalibrationElement(
               new Point(246, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Noconvert)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(304, 260.5), 
               new Size(241, 55),
               new UnifiedKey(KeyboardKeyCode.Space)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(548, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Convert)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(606, 260.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Katakanahiragana)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(679, 260.5), 
               new Size(70, 55),
               new UnifiedKey(KeyboardKeyCode.Fn)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(778, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Left)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Down)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Right)));
      }
      else
      {
         // Control, Windows and Alt are 71 pixels each, as in the key layout.
         layouts.Add(
            CreateCalibrationElement(
               new Point(27, 260.5), 
               new Size(71, 55),
               new UnifiedKey(KeyboardKeyCode.Leftctrl)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(101, 260.5), 
               new Size(71, 55),
               new UnifiedKey(KeyboardKeyCode.Leftmeta)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(175, 260.5), 
               new Size(71, 55),
               new UnifiedKey(KeyboardKeyCode.Leftalt)));

         // One 353-pixel Space element, not three segments as in the light layout.
         layouts.Add(
            CreateCalibrationElement(
               new Point(249, 260.5), 
               new Size(353, 55),
               new UnifiedKey(KeyboardKeyCode.Space)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(605, 260.5), 
               new Size(71, 55),
               new UnifiedKey(KeyboardKeyCode.Rightalt)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(679, 260.5), 
               new Size(71, 55),
               new UnifiedKey(KeyboardKeyCode.Fn)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(778, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Left)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(837, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Down)));

         layouts.Add(
            CreateCalibrationElement(
               new Point(895, 260.5), 
               new Size(55, 55),
               new UnifiedKey(KeyboardKeyCode.Right)));
      }

      // Returned in row order; the preset builders keep this order for their storage keys.
      return layouts;
   }
   
   /// <summary>
   /// Returns three presets in a fixed order: Rapid Trigger, FPS Mode, Typing Mode. The first and
   /// last read deviceInfo.CountryCode, so they cover every key of that country's calibration
   /// layout. The FPS preset is the same for every country.
   /// </summary>
   public ObservableCollection<CalibrationStoragePresetBase> CreateDefaultPresets(DeviceInformation deviceInfo)
   {
      return [
         CreateRapidTriggerPreset(deviceInfo.CountryCode),
         CreateFpsPreset(),
         CreateTypePreset(deviceInfo.CountryCode)
      ];
   }
   
   /// <summary>
   /// Walks the country's calibration layout and turns each UnifiedKey element into a storage key:
   /// actuation 1.0, rapid trigger on, press and release both 1.0 and kept in sync. For a 67-key
   /// code this gives up to 67 storage keys, one per layout element, in layout order.
   /// </summary>
   private CalibrationStoragePreset CreateRapidTriggerPreset(CountryCode countryCode)
   {
      // Get all calibration keys.
      var allKeys = this.GetCalibrationKeyLayout(countryCode);
      
      // Define calibration storage keys for rapid trigger preset.
      var calibrationStorageKeys = new List<CalibrationStorageKey>();
      
      // The layout is rebuilt inside this call, so changes to GetCalibrationKeyLayout flow into
      // this preset automatically.
      foreach (var calibrationKeyElement in allKeys)
      {
         // Elements whose Context is not a UnifiedKey are skipped, so they simply get no storage
         // entry.
         if (calibrationKeyElement.Context is not UnifiedKey unifiedKey)
            continue;
         
         // Get key target.
         var keyTarget = unifiedKey.Target;
         // The storage key is built from the target and its runtime type's assembly-qualified
         // name. AssemblyQualifiedName is nullable, and a key whose type reports null is left out
         // of the preset.
         var assemblyName = keyTarget.GetType().AssemblyQualifiedName;
         
         // If exist assembly (not null), add to storage.
         if (assemblyName != null)
         {
            // The actuation point and both rapid-trigger distances are 1.0, in the same units as
            // the FPS preset's 0.5, 2.0 and 3.0 values.
            var calibrationKey = new CalibrationStorageKey(keyTarget, assemblyName)
            {
               ActuationPoint = 1.0,
               IsRapidTriggerEnabled = true,
               SyncRapidTriggerPressRelease = true,
               RapidTriggerPress = 1.0,
               RapidTriggerRelease = 1.0
            };
            // Keys are added in layout order, so the first entry is Escape for every shape.
            calibrationStorageKeys.Add(calibrationKey);
         }
      }
      
      // Named Rapid Trigger, with StorageKeys set to the list built above.
      return new CalibrationStoragePreset
      {
         Name = "Rapid Trigger",
         StorageKeys = calibrationStorageKeys
      };
   }
   
   /// <summary>
   /// Builds a fixed nine-key preset that does not depend on country or layout; keys not listed get
   /// no storage entry here. Each entry pairs a KeyboardKeyCode value with that enum's
   /// assembly-qualified name, which the null-forgiving operator asserts is non-null.
   /// </summary>
   private CalibrationStoragePreset CreateFpsPreset()
   {
      return new CalibrationStoragePreset
      {
         Name = "FPS Mode",
         StorageKeys = 
         [
            // Normal key.
            new CalibrationStorageKey(KeyboardKeyCode.Esc, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               // Escape actuates at 1.0 without rapid trigger. Tab and Caps Lock use a deeper 3.0,
               // Left Control a shallow 0.5 and Space 2.0. W, A, S and D below actuate at 0.5,
               // with rapid trigger on and synced press and release distances of 0.5.
               ActuationPoint = 1.0,
               IsRapidTriggerEnabled = false
            },
            new CalibrationStorageKey(KeyboardKeyCode.Tab, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 3.0,
               IsRapidTriggerEnabled = false
            },
            new CalibrationStorageKey(KeyboardKeyCode.Capslock, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 3.0,
               IsRapidTriggerEnabled = false
            },
            new CalibrationStorageKey(KeyboardKeyCode.Leftctrl, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 0.5,
               IsRapidTriggerEnabled = false
            },
            // Rapid trigger key.
            new CalibrationStorageKey(KeyboardKeyCode.W, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 0.5,
               IsRapidTriggerEnabled = true,
               SyncRapidTriggerPressRelease = true,
               RapidTriggerPress = 0.5,
               RapidTriggerRelease = 0.5
            },
            new CalibrationStorageKey(KeyboardKeyCode.A, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 0.5,
               IsRapidTriggerEnabled = true,
               SyncRapidTriggerPressRelease = true,
               RapidTriggerPress = 0.5,
               RapidTriggerRelease = 0.5
            },
            new CalibrationStorageKey(KeyboardKeyCode.S, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 0.5,
               IsRapidTriggerEnabled = true,
               SyncRapidTriggerPressRelease = true,
               RapidTriggerPress = 0.5,
               RapidTriggerRelease = 0.5
            },
            new CalibrationStorageKey(KeyboardKeyCode.D, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 0.5,
               IsRapidTriggerEnabled = true,
               SyncRapidTriggerPressRelease = true,
               RapidTriggerPress = 0.5,
               RapidTriggerRelease = 0.5
            },
            new CalibrationStorageKey(KeyboardKeyCode.Space, typeof(KeyboardKeyCode).AssemblyQualifiedName!)
            {
               ActuationPoint = 2.0,
               IsRapidTriggerEnabled = false
            }
         ]
      };
   }

   /// <summary>
   /// Same walk as CreateRapidTriggerPreset, but each key gets a 1.5 actuation point with rapid
   /// trigger off. The rapid-trigger distances are not set here, so they keep
   /// CalibrationStorageKey's defaults.
   /// </summary>
   private CalibrationStoragePreset CreateTypePreset(CountryCode countryCode)
   {
      // Get all calibration keys.
      var allKeys = this.GetCalibrationKeyLayout(countryCode);
      
      // Define calibration storage keys for typing preset.
      var calibrationStorageKeys = new List<CalibrationStorageKey>();
      
      foreach (var calibrationKeyElement in allKeys)
      {
         // As in the rapid-trigger preset, elements without a UnifiedKey context are skipped.
         if (calibrationKeyElement.Context is not UnifiedKey unifiedKey)
            continue;
         
         // Get key target.
         var keyTarget = unifiedKey.Target;
         // A key whose type reports a null assembly-qualified name is left out, as in the
         // rapid-trigger preset.
         var assemblyName = keyTarget.GetType().AssemblyQualifiedName;
         
         // If exist assembly (not null), add to storage.
         if (assemblyName != null)
         {
            // Only ActuationPoint and IsRapidTriggerEnabled are set.
            var calibrationKey = new CalibrationStorageKey(keyTarget, assemblyName)
            {
               ActuationPoint = 1.5,
               IsRapidTriggerEnabled = false
            };
            calibrationStorageKeys.Add(calibrationKey);
         }
      }
      
      // Named Typing Mode; the keys follow the calibration layout's order.
      return new CalibrationStoragePreset
      {
         Name = "Typing Mode",
         StorageKeys = calibrationStorageKeys
      };
   }

   /// <summary>
   /// The control view model receives the preview's PreviewConfig instance, so both views work from
   /// the same configuration.
   /// </summary>
   public DeviceOverviewChilds CreateChildViewModels(CalibrationStorageData calibrationStorage, DeviceInformation deviceInfo)
   {
      // Create preview viewmodel.
      var previewViewModel = CalibrationPreviewViewModel.Create(deviceInfo);
      
      // Create control viewmodel using same preview configuration.
      var controlViewModel = CalibrationControlViewModel.Create(deviceInfo, calibrationStorage, previewViewModel.PreviewConfig);
      
      // Order matters: the preview view model must exist before CalibrationControlViewModel.Create
      // can read its PreviewConfig. Both are returned together in one DeviceOverviewChilds,
      // preview first.
      return new DeviceOverviewChilds(previewViewModel, controlViewModel);
   }
   
   #endregion

   #region Demo

   /// <summary>
   /// Decodes the RGB demo image at the requested height through CommonUtils.DecodeBitmapFromAsset.
   /// What happens with a zero or negative height is up to that helper.
   /// </summary>
   public Bitmap? GetVirtualDemoImage(int height)
   {
      return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2Pro65/RGB.png"), height);
   }

   #endregion
}

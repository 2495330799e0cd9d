/*
 * Defines the data saved for custom calibration presets: a common base with an Id and a name, a
 * keyboard variant holding per-key settings and SOCD bindings, and a gamepad variant holding
 * thumbstick, vibration and trigger deadzone settings built from small value classes. Presets are
 * written and read through CalibrationStoragePresetBaseConverter, which records the concrete type
 * so the right variant is rebuilt.
 */
using System;
using BELDATIX.Common.Items;
using Newtonsoft.Json;

namespace BELDATIX.Models.Storages.Calibration
{
    // this is a base class for storing custom presets for every model
    public class CalibrationStoragePresetBase
    {
        /// <summary>
        /// Each new instance gets a fresh Guid; when loading, a stored Id overwrites it during
        /// Populate.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "UNTITLED PRESET";
    }

    // Keyboard custom preset
    public class CalibrationStoragePreset : CalibrationStoragePresetBase
    {
        /// <summary>
        /// These are public fields rather than properties; Newtonsoft serializes public fields as
        /// well, so both lists are saved.
        /// </summary>
        public System.Collections.Generic.List<CalibrationStorageKey> StorageKeys = [];
        public System.Collections.Generic.List<SOCDBindingItem> SocdItems	= [];
    }

    // Gamepad custom preset
    public class GamepadInputStoragePreset : CalibrationStoragePresetBase
    {
        public ThumbstickPair Thumbstick { get; set; } = new ThumbstickPair();
        public VibrationMotorLevels VibrationMotors { get; set; } = new VibrationMotorLevels();
        public TriggerDeadzonePair TriggerDeadzones { get; set; } = new TriggerDeadzonePair();	
    }
    
    public class Thumbstick
    {
        public byte Deadzone { get; set; } // [0, 100]
        public byte Outerzone { get; set; } = 100; // [0, 100]
        public CommunicationHub.ThumbstickMode Mode { get; set; } = CommunicationHub.ThumbstickMode.Normal;
        
        /// <summary>
        /// Every Thumbstick instance gets its own new array holding these six default values.
        /// </summary>
        public int[] CustomizePoints { get; set; } = [10, 10, 20, 80, 95, 100];
    }

    public class TriggerDeadzone // for triggers on controller.
    {
        public byte StartPoint { get; set; } // [0, 100]
        public byte EndPoint { get; set; } = 100; // [0, 100]
    }

    public class ThumbstickPair
    {
        public Thumbstick Left { get; set; } = new Thumbstick();
        public Thumbstick Right { get; set; } = new Thumbstick();
    }
    
    public class VibrationMotorLevels
    {
        public byte LeftMain { get; set; } = 100;
        public byte RightMain { get; set; } = 100;
        public byte LeftTrigger { get; set; } = 100;
        public byte RightTrigger { get; set; } = 100;
    }
    
    public class TriggerDeadzonePair
    {
        public TriggerDeadzone Left { get; set; } = new TriggerDeadzone();
        public TriggerDeadzone Right { get; set; } = new TriggerDeadzone();
    }
}

/*
 * Reads and writes a controller profile's thumbstick, vibration motor and trigger deadzone
 * settings through the CommunicationHubManager resolved from AppLocator, using the base id and a
 * profile index that defaults to 1. GetPresetFromHardware replaces the cached HardwareState with
 * fresh reads. When the hub is disconnected or a response is null, it falls back to
 * default-constructed parts. The Set methods send a preset's values to the device and update the
 * matching part of the cache with copies. IsMatchingHardwareState can then compare a candidate
 * preset against the last read or written state without querying the device again.
 */
using CommunicationHub;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages.Calibration;
using Splat;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BELDATIX.Models.Calibration
{
    public class CalibrationHardwareManager
    {
        /// <summary>
        /// Cache of the last read or written device state. It starts as three default-constructed
        /// parts until a read or write replaces them.
        /// </summary>
        private HardwareState _currentState = new(new(), new(), new());
        public HardwareState CurrentState => _currentState;

        private readonly CommunicationHubManager _communicationHubManager;
        private readonly ulong _baseId;

        public CalibrationHardwareManager(ulong baseId)
        {
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            _baseId = baseId;
        }

        /// <summary>
        /// The three reads run in sequence and the cache is swapped in one assignment at the end,
        /// so CurrentState never mixes old and new parts from this call.
        /// </summary>
        public void GetPresetFromHardware(uint profileIndex = 1)
        {
            var thumbstick = GetThumbstickPairFromHardware(profileIndex);
            var vibration = GetVibrationMotorLevelsFromHardware(profileIndex);
            var trigger = GetTriggerDeadzonePairFromHardware(profileIndex);

            _currentState = new HardwareState(thumbstick, vibration, trigger);
        }

        /// <summary>
        /// Runs the blocking reads on the thread pool. CurrentState holds the new values only after
        /// the returned task completes.
        /// </summary>
        public Task GetPresetFromHardwareAsync(uint profileIndex = 1)
        {
            return Task.Run(() => GetPresetFromHardware(profileIndex));
        }

        /// <summary>
        /// Returns false for any null argument or null left or right side. Otherwise it returns
        /// true only if all three parts equal the cache. Example: matching thumbsticks and
        /// vibration but a right trigger EndPoint that differs by one gives false.
        /// </summary>
        internal bool IsMatchingHardwareState(ThumbstickPair thumbstick, VibrationMotorLevels vibrationMotors, TriggerDeadzonePair triggerDeadzones)
        {
            if (thumbstick is null || vibrationMotors is null || triggerDeadzones is null)
                return false;
            if (thumbstick.Left is null || thumbstick.Right is null || triggerDeadzones.Left is null || triggerDeadzones.Right is null)
                return false;

            return IsThumbstickMatch(_currentState.Thumbstick, thumbstick) &&
                   IsVibrationMatch(_currentState.VibrationMotors, vibrationMotors) &&
                   IsTriggerDeadzoneMatch(_currentState.TriggerDeadzones, triggerDeadzones);
        }

        /// <summary>
        /// The six base values (deadzone, outerzone and mode on each side) must all match before
        /// any curves are compared.
        /// </summary>
        private bool IsThumbstickMatch(ThumbstickPair current, ThumbstickPair target)
        {
            // Check if basic values match
            if (current.Left.Deadzone != target.Left.Deadzone ||
                current.Left.Outerzone != target.Left.Outerzone ||
                current.Left.Mode != target.Left.Mode ||
                current.Right.Deadzone != target.Right.Deadzone ||
                current.Right.Outerzone != target.Right.Outerzone ||
                current.Right.Mode != target.Right.Mode)
            {
                return false;
            }

            // Curve points matter only in Customize mode. The modes already match at this point,
            // so checking current is enough. Two null arrays match and one null does not;
            // otherwise the values must be equal and in the same order, so [10,20,30] against
            // [10,20,31] fails.
            if (current.Left.Mode == ThumbstickMode.Customize)
            {
                bool isNullOrEmptyLeft = (current.Left.CustomizePoints is null && target.Left.CustomizePoints is null) ||
                                     (current.Left.CustomizePoints is not null && target.Left.CustomizePoints is not null &&
                                      current.Left.CustomizePoints.SequenceEqual(target.Left.CustomizePoints));
                if (!isNullOrEmptyLeft)
                    return false;
            }

            if (current.Right.Mode == ThumbstickMode.Customize)
            {
                bool isNullOrEmptyRight = (current.Right.CustomizePoints is null && target.Right.CustomizePoints is null) ||
                                       (current.Right.CustomizePoints is not null && target.Right.CustomizePoints is not null &&
                                        current.Right.CustomizePoints.SequenceEqual(target.Right.CustomizePoints));
                if (!isNullOrEmptyRight)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Compares all four motor levels, and any single difference gives false.
        /// </summary>
        private bool IsVibrationMatch(VibrationMotorLevels current, VibrationMotorLevels target)
        {
            return current.LeftMain == target.LeftMain &&
                   current.RightMain == target.RightMain &&
                   current.LeftTrigger == target.LeftTrigger &&
                   current.RightTrigger == target.RightTrigger;
        }

        private bool IsTriggerDeadzoneMatch(TriggerDeadzonePair current, TriggerDeadzonePair target)
        {
            return current.Left.StartPoint == target.Left.StartPoint &&
                   current.Left.EndPoint == target.Left.EndPoint &&
                   current.Right.StartPoint == target.Right.StartPoint &&
                   current.Right.EndPoint == target.Right.EndPoint;
        }

        /// <summary>
        /// A disconnected hub or a null response gives an empty TriggerDeadzonePair rather than an
        /// error. The other two readers use the same fallback.
        /// </summary>
        private TriggerDeadzonePair GetTriggerDeadzonePairFromHardware(uint profileIndex)
        {
            if (!_communicationHubManager.IsConnected)
                return new TriggerDeadzonePair();

            var triggerDeadzone = _communicationHubManager.GetTriggerDeadzoneResponse(_baseId, profileIndex);
            if (triggerDeadzone is null)
                return new TriggerDeadzonePair();
            return new TriggerDeadzonePair
            {
                Left = new TriggerDeadzone
                {
                    StartPoint = triggerDeadzone.Value.LeftTriggerStartPoint,
                    EndPoint = triggerDeadzone.Value.LeftTriggerEndPoint
                },
                Right = new TriggerDeadzone
                {
                    StartPoint = triggerDeadzone.Value.RightTriggerStartPoint,
                    EndPoint = triggerDeadzone.Value.RightTriggerEndPoint
                }
            };
        }

        private VibrationMotorLevels GetVibrationMotorLevelsFromHardware(uint profileIndex)
        {
            if (!_communicationHubManager.IsConnected)
                return new VibrationMotorLevels();

            var vibrationMotorLevels = _communicationHubManager.GetVibrationLevelResponse(_baseId, profileIndex);
            if (vibrationMotorLevels is null)
                return new VibrationMotorLevels();
            return new VibrationMotorLevels
            {
                LeftMain = vibrationMotorLevels.Value.LeftMainMotorLevel,
                LeftTrigger = vibrationMotorLevels.Value.LeftTriggerMotorLevel,
                RightMain = vibrationMotorLevels.Value.RightMainMotorLevel,
                RightTrigger = vibrationMotorLevels.Value.RightTriggerMotorLevel
            };
        }

        /// <summary>
        /// The base stick settings are read first because the mode decides whether a curve request
        /// is needed.
        /// </summary>
        private ThumbstickPair GetThumbstickPairFromHardware(uint profileIndex)
        {
            if (!_communicationHubManager.IsConnected)
                return new ThumbstickPair();

            var thumbstickResponse = _communicationHubManager.GetThumbstickStatusResponse(_baseId, profileIndex);
            if (thumbstickResponse is null)
                return new ThumbstickPair();
            var pair = new ThumbstickPair
            {
                Left = new Thumbstick
                {
                    Deadzone = thumbstickResponse.Value.LeftThumbstickDeadzone,
                    Outerzone = thumbstickResponse.Value.LeftThumbstickOuterzone,
                    Mode = thumbstickResponse.Value.LeftThumbstickMode
                },
                Right = new Thumbstick
                {
                    Deadzone = thumbstickResponse.Value.RightThumbstickDeadzone,
                    Outerzone = thumbstickResponse.Value.RightThumbstickOuterzone,
                    Mode = thumbstickResponse.Value.RightThumbstickMode,
                }
            };

            // Curve points are fetched with a separate request for each side, and only for a side
            // in Customize mode. Each returned value is widened to int. A null response leaves
            // that side's points unset.
            if (pair.Left.Mode == ThumbstickMode.Customize)
            {
                var customizeLeft = _communicationHubManager.GetThumbstickCustomizeResponse(_baseId, profileIndex, ThumbstickTarget.Left);
                if (customizeLeft is not null)
                {
                    pair.Left.CustomizePoints = customizeLeft.Value.GetCustomizeValuesArray()
                        .Select(x => (int)x)
                        .ToArray();
                }
            }
            if (pair.Right.Mode == ThumbstickMode.Customize)
            {
                var customizeRight = _communicationHubManager.GetThumbstickCustomizeResponse(_baseId, profileIndex, ThumbstickTarget.Right);
                if (customizeRight is not null)
                {
                    pair.Right.CustomizePoints = customizeRight.Value.GetCustomizeValuesArray()
                        .Select(x => (int)x)
                        .ToArray();
                }
            }
            return pair;
        }

        /// <summary>
        /// Writes the thumbstick, then the vibration, then the trigger deadzones. Each one updates
        /// its own part of the cache after its send.
        /// </summary>
        internal void SetPresetToHardware(GamepadInputStoragePreset currentPreset, uint profileIndex = 1)
        {
            if (_communicationHubManager is null)
                return;

            SetThumbstickToHardware(currentPreset.Thumbstick, profileIndex);
            SetVibrationToHardware(currentPreset.VibrationMotors, profileIndex);
            SetTriggerDeadzonesToHardware(currentPreset.TriggerDeadzones, profileIndex);
        }

        /// <summary>
        /// Sends both modes and zones in one call, then each side's curve only when that side is in
        /// Customize mode, and then records a copy in the cache. A null side returns before
        /// anything is sent and leaves the cache unchanged.
        /// </summary>
        private void SetThumbstickToHardware(ThumbstickPair thumbstick, uint profileIndex = 1)
        {
            if (_communicationHubManager is null || thumbstick.Left is null || thumbstick.Right is null)
                return;

            _communicationHubManager.SetThumbstickConfiguration(_baseId, profileIndex, thumbstick.Left.Mode, thumbstick.Right.Mode,
                            thumbstick.Left.Deadzone, thumbstick.Left.Outerzone,
                            thumbstick.Right.Deadzone, thumbstick.Right.Outerzone);

            // ToArray copies the list, so later edits to the preset do not change the cached
            // state. A null list stays null.
            var originalLeftCustomizePoints = thumbstick.Left.CustomizePoints?.ToArray();
            if (thumbstick.Left.Mode == ThumbstickMode.Customize)
            {
                // Points are expected in the range 0–255. In C#'s default unchecked context the
                // byte cast keeps only the low 8 bits, so 300 would be sent as 44.
                var bytes = originalLeftCustomizePoints.Select(x => (byte)x).ToArray();
                _communicationHubManager.SetThumbstickCustomizeConfiguration(_baseId, profileIndex,
                    ThumbstickTarget.Left, bytes);
            }

            var originalRightCustomizePoints = thumbstick.Right.CustomizePoints?.ToArray();
            if (thumbstick.Right.Mode == ThumbstickMode.Customize)
            {
                var bytes = originalRightCustomizePoints.Select(x => (byte)x).ToArray();
                _communicationHubManager.SetThumbstickCustomizeConfiguration(_baseId, profileIndex,
                    ThumbstickTarget.Right, bytes);
            }

            var thumbstickPair = new ThumbstickPair
            {
                Left = new Thumbstick
                {
                    Mode = thumbstick.Left.Mode,
                    Deadzone = thumbstick.Left.Deadzone,
                    Outerzone = thumbstick.Left.Outerzone,
                    CustomizePoints = originalLeftCustomizePoints
                },
                Right = new Thumbstick
                {
                    Mode = thumbstick.Right.Mode,
                    Deadzone = thumbstick.Right.Deadzone,
                    Outerzone = thumbstick.Right.Outerzone,
                    CustomizePoints = originalRightCustomizePoints
                }
            };
            // The with expression replaces only the thumbstick part and keeps the cached vibration
            // and trigger parts.
            _currentState = _currentState with { Thumbstick = thumbstickPair };
        }

        /// <summary>
        /// A disconnected hub skips both the send and the cache update, so the cache keeps its old
        /// vibration values. On each side, the trigger motor level is passed before the main one.
        /// </summary>
        private void SetVibrationToHardware(VibrationMotorLevels vibrationMotors, uint profileIndex)
        {
            if (!_communicationHubManager.IsConnected)
                return;

            _communicationHubManager.SetVibrationLevelConfiguration(_baseId, profileIndex,
                vibrationMotors.LeftTrigger, vibrationMotors.LeftMain,
                vibrationMotors.RightTrigger, vibrationMotors.RightMain);
            // A fresh object is cached, so later edits to the caller's VibrationMotorLevels do not
            // change CurrentState.
            var vibration = new VibrationMotorLevels
            {
                LeftTrigger = vibrationMotors.LeftTrigger,
                LeftMain = vibrationMotors.LeftMain,
                RightTrigger = vibrationMotors.RightTrigger,
                RightMain = vibrationMotors.RightMain
            };
            _currentState = _currentState with { VibrationMotors = vibration };
        }

        /// <summary>
        /// As with vibration, a disconnected hub leaves both the device and the cache untouched.
        /// </summary>
        private void SetTriggerDeadzonesToHardware(TriggerDeadzonePair triggerDeadzones, uint profileIndex)
        {
            if (!_communicationHubManager.IsConnected)
                return;

            _communicationHubManager.SetTriggerDeadzoneConfiguration(_baseId, profileIndex,
                     triggerDeadzones.Left.StartPoint, triggerDeadzones.Left.EndPoint,
                     triggerDeadzones.Right.StartPoint, triggerDeadzones.Right.EndPoint);
            // The start and end points are copied into new objects before caching, for the same
            // reason as the vibration copy.
            var triggerDeadzone = new TriggerDeadzonePair
            {
                Left = new TriggerDeadzone
                {
                    StartPoint = triggerDeadzones.Left.StartPoint,
                    EndPoint = triggerDeadzones.Left.EndPoint
                },
                Right = new TriggerDeadzone
                {
                    StartPoint = triggerDeadzones.Right.StartPoint,
                    EndPoint = triggerDeadzones.Right.EndPoint
                }
            };
            _currentState = _currentState with { TriggerDeadzones = triggerDeadzone };
        }
    }
}

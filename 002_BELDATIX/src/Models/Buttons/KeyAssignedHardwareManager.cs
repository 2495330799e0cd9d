/*
 * Reads one device's key assignments over the communication hub, layer by layer, into a cached
 * list of HardwareState records, and writes one layer's assignments back while updating that
 * cache. The read path queries every configured layer for one profile and keeps only entries whose
 * source and destination codes both decode. The write path sends a reset, then the assignments,
 * and rebuilds the cache locally without reading the hardware again. Both paths build a new list
 * and assign it to CurrentStates at the end, so a list a caller already holds is never changed
 * afterwards.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages.Keys;
using CommunicationHub;
using Splat;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BELDATIX.Models.Buttons
{
    /// <summary>
    /// Caches key pairs for one base id; the profile is not stored and is passed on each call
    /// instead.
    /// </summary>
    internal class KeyAssignedHardwareManager
    {
        private readonly CommunicationHubManager _communicationHubManager;
        /// <summary>
        /// Device id sent with every hub request; it is fixed for the instance's lifetime.
        /// </summary>
        private readonly ulong _baseId;
        /// <summary>
        /// Layers queried on each read, in this order, so entries in CurrentStates are grouped by
        /// layer in the same order; the caller's list is kept by reference.
        /// </summary>
        private readonly IReadOnlyList<CommunicationHub.SwitchLayer> _layers;

        /// <summary>
        /// Starts empty and is only ever replaced as a whole, never appended to in place.
        /// </summary>
        public IReadOnlyList<HardwareState> CurrentStates { get; private set; } = [];

        public KeyAssignedHardwareManager(ulong baseId, IReadOnlyList<CommunicationHub.SwitchLayer> layers)
        {
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            _baseId = baseId;
            _layers = layers;
        }

        /// <summary>
        /// The profile index is cast to a byte for the request, so only values 0 to 255 pass
        /// through unchanged.
        /// </summary>
        public void GetAssignedKeyFromHardware(uint profileIndex)
        {
            // Built separately and assigned only at the end, so an exception partway through
            // leaves the previous CurrentStates in place.
            var hardwareStates = new List<HardwareState>();
            foreach (CommunicationHub.SwitchLayer layer in _layers)
            {
                var responseOpt = _communicationHubManager.GetGeneralKeyAssignmentSettingsInformationResponse(_baseId, (byte)profileIndex, layer);
                // A layer with no response adds nothing, and the remaining layers are still read.
                if (responseOpt.HasValue)
                {
                    var response = responseOpt.Value;

                    for (int i = 0; i < response.AssignKeysLength; i++)
                    {
                        // Both codes stay null unless the entry decodes, and a null code drops the
                        // entry below.
                        object? strKeyCode = null;
                        object? strAssignedKeyCode = null;

                        var assignKeyResponseWrapper = response.AssignKeys(i);
                        if (assignKeyResponseWrapper.HasValue)
                        {
                            // Each definition kind has its own accessor but the same SourceKey and
                            // DestinationActionKeyCode shape; kinds not listed here are skipped.
                            switch (assignKeyResponseWrapper.Value.DeviceFunctionDefinitionType)
                            {
                                case DeviceFunctionDefinition.MouseDefinition:
                                    var mouseDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsMouseDefinition();
                                    if (mouseDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(mouseDef.SourceKey.Value);
                                        strAssignedKeyCode = mouseDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.KeyboardDefinition:
                                    var keyboardDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsKeyboardDefinition();
                                    if (keyboardDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(keyboardDef.SourceKey.Value);
                                        strAssignedKeyCode = keyboardDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.ConsumerDefinition:
                                    var consumerDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsConsumerDefinition();
                                    if (consumerDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(consumerDef.SourceKey.Value);
                                        strAssignedKeyCode = consumerDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.ExtraDefinition:
                                    var extraDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsExtraDefinition();
                                    if (extraDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(extraDef.SourceKey.Value);
                                        strAssignedKeyCode = extraDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.MediaDACDefinition:
                                    var mediaDACDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsMediaDACDefinition();
                                    if (mediaDACDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(mediaDACDef.SourceKey.Value);
                                        strAssignedKeyCode = mediaDACDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.GamePadDefinition:
                                    var gamepadDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsGamePadDefinition();
                                    if (gamepadDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(gamepadDef.SourceKey.Value);
                                        strAssignedKeyCode = gamepadDef.DestinationActionKeyCode;
                                    }
                                    break;
                                case DeviceFunctionDefinition.MouseWheelDefinition:
                                    var mouseWheelDef = assignKeyResponseWrapper.Value.DeviceFunctionDefinitionAsMouseWheelDefinition();
                                    if (mouseWheelDef.SourceKey.HasValue)
                                    {
                                        strKeyCode = GetSourceKeyCode(mouseWheelDef.SourceKey.Value);
                                        strAssignedKeyCode = mouseWheelDef.DestinationActionKeyCode;
                                    }
                                    break;
                            }
                        }

                        // An entry whose source key is of a union kind that GetSourceKeyCode does
                        // not handle also ends up here as null and is dropped.
                        if (strKeyCode is not null && strAssignedKeyCode is not null)
                        {
                            hardwareStates.Add(new HardwareState(layer, strKeyCode, strAssignedKeyCode));
                        }
                    }
                }
            }

            // Replaces the previous states for all layers, including layers that returned no
            // response.
            CurrentStates = hardwareStates;
        }

        /// <summary>
        /// Runs the blocking read on the thread pool; the profile defaults to 1 here, while the
        /// synchronous method has no default.
        /// </summary>
        public Task GetAssignedKeyFromHardwareAsync(uint profileIndex = 1)
        {
            return Task.Run(() => GetAssignedKeyFromHardware(profileIndex));
        }

        public void SetAssignedKeyToHardware(CommunicationHub.SwitchLayer layer, ObservableCollection<FunctionAssignmentStorage> keyAssignments, bool resetMcu = false, uint profileIndex = 1)
        {
            // The reset is always sent first. With an empty collection only the reset goes out,
            // and the cache then drops every entry for this layer.
            _communicationHubManager.SetResetGeneralKeyAssignmentSetting(_baseId, profileIndex, resetMcu);
            if (keyAssignments.Count > 0)
            {
                _communicationHubManager.SetGeneralKeyAssignment(_baseId, profileIndex, layer, keyAssignments);
            }

            // Entries for other layers are kept as they were, and this layer's entries are
            // replaced by what was just sent rather than by a fresh hardware read.
            var hardwareStates = CurrentStates.Where(x => x.Layer != layer).ToList();
            foreach (var originAssignment in keyAssignments)
            {
                // Assignments without an origin key are still sent above but are left out of the
                // cache.
                if (originAssignment.OriginUnifiedKey is not null)
                {
                    var originKey = originAssignment.OriginUnifiedKey;
                    var assignedKey = originAssignment.AssignUnifiedKey;
                    // The cache stores the unified keys' Target values, and the destination is
                    // null when the assignment has no assign key.
                    hardwareStates.Add(new HardwareState(layer, originKey.Target, assignedKey?.Target));
                }
            }

            CurrentStates = hardwareStates;
        }

        /// <summary>
        /// Unwraps the union to its inner key code and returns it as object so that the different
        /// wrapper code types share one result type; union kinds that are not listed give null.
        /// </summary>
        private object? GetSourceKeyCode(SourceKeyCode sourceKeyCode)
        {
            return sourceKeyCode.KeyCodeType switch
            {
                SourceKeyCodeUnion.KeyboardKeyCodeWrapper => sourceKeyCode.KeyCodeAsKeyboardKeyCodeWrapper().KeyCode,
                SourceKeyCodeUnion.MouseKeyCodeWrapper => sourceKeyCode.KeyCodeAsMouseKeyCodeWrapper().KeyCode,
                SourceKeyCodeUnion.MouseWheelCodeWrapper => sourceKeyCode.KeyCodeAsMouseWheelCodeWrapper().KeyCode,
                SourceKeyCodeUnion.MediaDACKeyCodeWrapper => sourceKeyCode.KeyCodeAsMediaDACKeyCodeWrapper().KeyCode,
                SourceKeyCodeUnion.GamePadKeyCodeWrapper => sourceKeyCode.KeyCodeAsGamePadKeyCodeWrapper().KeyCode,
                _ => null
            };
        }
    }

    /// <summary>
    /// Value-compared record pairing a layer with its source and destination codes, typed object
    /// because they come from several key code kinds.
    /// </summary>
    public record HardwareState(CommunicationHub.SwitchLayer Layer, object SourceKeyCode, object AssignedKeyCode);
}

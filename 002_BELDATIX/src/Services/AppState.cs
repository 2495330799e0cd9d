/*
 * Holds app-wide state: a settable list of ulong values named UpdatingDevices.
 */
using System.Collections.Generic;

namespace BELDATIX.Services;

public class AppState : IAppState
{
    public List<ulong> UpdatingDevices { get; set; } = [];
}

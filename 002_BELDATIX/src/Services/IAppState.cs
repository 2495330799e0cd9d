/*
 * Exposes a settable list of ulong values for the devices being updated.
 */
using System.Collections.Generic;

namespace BELDATIX.Services;

public interface IAppState
{
    public List<ulong> UpdatingDevices { get; set; }
}

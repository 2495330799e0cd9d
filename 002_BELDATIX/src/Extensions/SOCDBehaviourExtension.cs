using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Labels for the behaviour when opposing directional keys are pressed at the same time.
/// </summary>
internal static class SOCDBehaviourExtension
{
	internal static string GetDisplayName(this SOCDBehaviour behaviour)
	{
		// Only "Disable" is mixed case; the other labels are upper case. Unlisted values throw
		// NotImplementedException.
		return behaviour switch
		{
			CommunicationHub.SOCDBehaviour.SOCD_DISABLED => "Disable",
			CommunicationHub.SOCDBehaviour.SOCD_FIRST_INPUT_WINS => "FIRST INPUT",
			CommunicationHub.SOCDBehaviour.SOCD_LAST_INPUT_WINS => "LAST INPUT",
			CommunicationHub.SOCDBehaviour.SOCD_ABSOLUTE => "ABSOLUTE",
			CommunicationHub.SOCDBehaviour.SOCD_NEUTRAL => "NEUTRAL",
			_ => throw new NotImplementedException($"GetDisplayName failed, {behaviour} not handle...")
		};
	}
}

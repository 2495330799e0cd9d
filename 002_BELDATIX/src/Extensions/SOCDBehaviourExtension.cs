/*
 * Gives the label text for each SOCDBehaviour option.
 */
using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class SOCDBehaviourExtension
{
	/// <summary>
	/// All five members are listed. Disable is in mixed case while the other four labels are in
	/// capitals, and any other value throws NotImplementedException.
	/// </summary>
	internal static string GetDisplayName(this SOCDBehaviour behaviour)
	{
		return behaviour switch
		{
			CommunicationHub.SOCDBehaviour.Disable => "Disable",
			CommunicationHub.SOCDBehaviour.FirstInputPriority => "FIRST INPUT",
			CommunicationHub.SOCDBehaviour.LastInputPriority => "LAST INPUT",
			CommunicationHub.SOCDBehaviour.AbsolutePriority => "ABSOLUTE",
			CommunicationHub.SOCDBehaviour.Neutral => "NEUTRAL",
			_ => throw new NotImplementedException($"GetDisplayName failed, {behaviour} not handle...")
		};
	}
}

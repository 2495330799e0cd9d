/*
 * Holds the deserialized image-generation response: a creation stamp plus the list of returned
 * images.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BELDATIX.Services.AI.Models
{
	[JsonObject(MemberSerialization.OptIn)]
	public class	ImageResponsePayload
	{
		[JsonProperty(PropertyName = "created")]
		public int	Created	{ get; set; }

		[JsonProperty(PropertyName = "data")]
		public List<ImageDataPayload>	Data	{ get; set; }
	}
}

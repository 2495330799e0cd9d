/*
 * Holds one generated image from the response, given either as a URL or as base64 data.
 */
using Newtonsoft.Json;

namespace BELDATIX.Services.AI.Models
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ImageDataPayload
	{
		[JsonProperty(PropertyName = "url")]
		public string	Url	{ get; set; }

		[JsonProperty(PropertyName = "b64_json")]
		public string	Base64	{ get; set; }

	}
}

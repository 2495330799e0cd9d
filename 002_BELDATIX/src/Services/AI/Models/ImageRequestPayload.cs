using Newtonsoft.Json;

namespace BELDATIX.Services.AI.Models;

/// <summary>
/// OptIn means only the attributed properties below are serialized, under the snake_case names the
/// endpoint expects.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class ImageRequestPayload
{
	[JsonProperty(PropertyName = "prompt")]
	public string	Prompt	{ get; set; }

	[JsonProperty(PropertyName = "n")]
	public int		N	{ get; set; }

	[JsonProperty(PropertyName = "size")]
	public string	Size	{ get; set; }

	[JsonProperty(PropertyName = "response_format")]
	public	string	ResponseFormat	{ get; set; }

}

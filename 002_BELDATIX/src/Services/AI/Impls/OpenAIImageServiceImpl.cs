/*
 * Generates images from a text prompt through an HTTP image-generation endpoint and returns them
 * as base64 strings. The constructor reads the endpoint and an encrypted API key from
 * configuration and fixes the JSON and bearer headers on one shared HttpClient, which every
 * request then reuses. GenerateImageAsync serializes an ImageRequestPayload, posts it, and maps
 * the deserialized ImageResponsePayload entries to their Base64 field. GenerateImage wraps the
 * async call for synchronous callers.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BELDATIX.Commons;
using BELDATIX.Services.AI.Models;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;


namespace BELDATIX.Services.AI.Impls;

public class OpenAIImageServiceImpl : IAIImageServices
{
	/// <summary>
	/// Created once per instance and reused for every request, so its default headers apply to each
	/// call.
	/// </summary>
	private HttpClient	_httpClient;
	/// <summary>
	/// The image generation endpoint; the AI_IMAGE_URL setting of AppConfigs.json replaces it when
	/// present.
	/// </summary>
	private readonly string _imageGenerationUrl = @"https://api.openai.com/v1/images/generations";

	public OpenAIImageServiceImpl(IConfigurationRoot conf)
	{
		// A missing setting yields null, so the field keeps its built-in default.
		_imageGenerationUrl = conf["AI_IMAGE_URL"] ?? _imageGenerationUrl;
		_httpClient = new HttpClient();
		_httpClient.DefaultRequestHeaders.Clear();
		_httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
		// The bearer token is the AI_IMAGE setting passed through CryptoHelper.DecryptString. It
		// is set once here, so a changed key needs a new instance.
		_httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", CryptoHelper.DecryptString(conf["AI_IMAGE"], "<DECRYPTION_KEY>"));
	}

	/// <summary>
	/// Blocking form of GenerateImageAsync.
	/// </summary>
	public List<string> GenerateImage(string prompt)
	{
		// This blocks the calling thread until the HTTP round trip completes.
		return GenerateImageAsync(prompt).GetAwaiter().GetResult();
	}

	public async Task<List<string>> GenerateImageAsync(string prompt)
	{
		List<string> res = new List<string>();

		// Each call asks for five 256x256 images. The response returns them as base64 JSON, not
		// URLs, which is why only the Base64 field is read below.
		ImageRequestPayload imagePrompt = new ImageRequestPayload
		{
			Prompt = prompt,
			N = 5,
			ResponseFormat = "b64_json",
			Size = "256x256"
		};

		var request = JsonConvert.SerializeObject(imagePrompt);
		HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, _imageGenerationUrl);
		httpRequestMessage.Content = new StringContent(request);
		httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

		var response = await _httpClient.SendAsync(httpRequestMessage);

		var data = await response.Content.ReadAsStringAsync();

		// A non-success status returns an empty list. The response body is read but not surfaced.
		if (response.IsSuccessStatusCode)
		{
			ImageResponsePayload images = JsonConvert.DeserializeObject<ImageResponsePayload>(data);
			if(images != null)
			{
				foreach ( var i in images.Data )
				{
					res.Add( i.Base64 );
				}
			}
		}

		return res;
	}
}

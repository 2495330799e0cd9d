// Stand-in for the AI image generation service that OpenAIImageServiceImpl posts to: it answers
// a POST of {prompt, n, size, response_format} on 127.0.0.1 only with {created, data: [{b64_json}]},
// n PNG images drawn from the prompt (two colours taken from the prompt's text, one per image
// index, blended across the picture). The bearer token is not checked.
// Usage: ImageService [port, default 8781]
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BELDATIX.Stubs.ImageService;

internal static class Program
{
    private static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 8781;

        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Image service: listening on http://127.0.0.1:{port}/");

        while (listener.IsListening)
        {
            var context = listener.GetContext();
            try
            {
                var request = JsonNode.Parse(context.Request.InputStream)!;
                var prompt = (string?)request["prompt"] ?? "";
                var count = (int?)request["n"] ?? 1;
                // A missing size gives 256x256 here, whereas the public images API defaults to
                // 1024x1024.
                var size = ((string?)request["size"] ?? "256x256").Split('x');
                var (width, height) = (int.Parse(size[0]), int.Parse(size[1]));

                // response_format is never read, so every image comes back as b64_json, unlike the
                // public API, which returns a URL when response_format asks for url.
                var data = new JsonArray();
                for (var i = 0; i < count; i++)
                    data.Add(new JsonObject { ["b64_json"] = Convert.ToBase64String(DrawPng(prompt, i, width, height)) });

                var body = new JsonObject { ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["data"] = data };
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body.ToJsonString()));
            }
            catch (Exception ex) when (ex is JsonException or FormatException or InvalidOperationException)
            {
                // A request that fails to parse gets status 400 with an empty body, while the
                // public API also sends a JSON error object describing the failure.
                context.Response.StatusCode = 400;
            }
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url!.AbsolutePath} -> {context.Response.StatusCode}");
            context.Response.Close();
        }
    }

    /// <summary>
    /// A diagonal blend between two colours computed from the prompt and the image index.
    /// </summary>
    private static byte[] DrawPng(string prompt, int index, int width, int height)
    {
        var hash = BitConverter.GetBytes(Crc32(Encoding.UTF8.GetBytes(prompt + "#" + index)));
        var hash2 = BitConverter.GetBytes(Crc32(Encoding.UTF8.GetBytes(index + "#" + prompt)));

        var raw = new byte[height * (1 + width * 3)];
        for (int y = 0, p = 0; y < height; y++)
        {
            raw[p++] = 0; // no filter
            for (var x = 0; x < width; x++)
            {
                var t = (x + y) / (double)(width + height);
                for (var c = 0; c < 3; c++)
                    raw[p++] = (byte)(hash[c] * (1 - t) + hash2[c] * t);
            }
        }

        using var png = new MemoryStream();
        png.Write([0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A]);
        var header = new byte[13];
        WriteBigEndian(header, 0, (uint)width);
        WriteBigEndian(header, 4, (uint)height);
        header[8] = 8; // bit depth
        header[9] = 2; // truecolour RGB
        WriteChunk(png, "IHDR", header);
        using (var compressed = new MemoryStream())
        {
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true))
                zlib.Write(raw);
            WriteChunk(png, "IDAT", compressed.ToArray());
        }
        WriteChunk(png, "IEND", []);
        return png.ToArray();
    }

    private static void WriteChunk(Stream png, string type, byte[] data)
    {
        var chunk = new byte[data.Length + 12];
        WriteBigEndian(chunk, 0, (uint)data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
        data.CopyTo(chunk, 8);
        WriteBigEndian(chunk, chunk.Length - 4, Crc32(chunk.AsSpan(4, data.Length + 4)));
        png.Write(chunk);
    }

    private static void WriteBigEndian(byte[] buffer, int offset, uint value) =>
        System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(buffer.AsSpan(offset), value);

    private static uint Crc32(ReadOnlySpan<byte> bytes)
    {
        var crc = 0xFFFFFFFFu;
        foreach (var b in bytes)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
        }
        return ~crc;
    }
}

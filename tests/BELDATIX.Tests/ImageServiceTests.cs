/*
 * Runs the local image service process on port 8781, asks the registered OpenAIImageServiceImpl
 * for images and checks that five base64 PNGs come back.
 */
using System.Diagnostics;
using Avalonia.Headless.XUnit;
using BELDATIX.Services.AI.Impls;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The AI image effect's service as the App registers it, posting to the image stand-in that
/// AppConfigs.json (AI_IMAGE_URL) points at.
/// </summary>
public class ImageServiceTests
{
    [AvaloniaFact]
    public async Task GenerateImage_ReturnsTheFiveImagesTheServiceDrew()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Climbs from the test binaries up to the folder holding BELDATIX.sln.
        while (!File.Exists(Path.Combine(root.FullName, "BELDATIX.sln")))
            root = root.Parent!;
        var standIn = Directory.GetFiles(Path.Combine(root.FullName, "stubs", "ImageService", "bin"), "ImageService.dll", SearchOption.AllDirectories).First();
        using var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{standIn}\" 8781") { RedirectStandardOutput = true })!;
        try
        {
            // Waits for the process's first output line, so the request is not sent before the
            // process listens.
            await process.StandardOutput.ReadLineAsync(); // "listening on ..."
            var images = await AppLocator.Current.GetService<OpenAIImageServiceImpl>()!.GenerateImageAsync("a red sunset");

            Assert.Equal(5, images.Count);
            // Each image must decode from base64 to bytes that start with the first four bytes of
            // the PNG signature.
            Assert.All(images, image => Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Convert.FromBase64String(image)[..4]));
        }
        finally
        {
            process.Kill();
        }
    }
}

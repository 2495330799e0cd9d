// Stand-in for the vendor's update server that AppUpdateService asks through Velopack's
// SimpleWebSource: it serves, over HTTP on 127.0.0.1 only, the release feed files
// (releases.{channel}.json, RELEASES, the .nupkg packages) of the folder named on the command line.
// It also stands in for the outside address NetworkCheckService asks: /generate_204 answers 204.
// Usage: UpdateFeed <release folder> [port, default 8780]
using System.Net;

namespace BELDATIX.Stubs.UpdateFeed;

internal static class Program
{
    private static void Main(string[] args)
    {
        var folder = Path.GetFullPath(args[0]);
        var port = args.Length > 1 ? int.Parse(args[1]) : 8780;

        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Update feed: serving {folder} on http://127.0.0.1:{port}/");

        while (listener.IsListening)
        {
            var context = listener.GetContext();
            // Velopack adds query parameters (id, localVersion, arch); only the file name counts.
            var name = Path.GetFileName(Uri.UnescapeDataString(context.Request.Url!.AbsolutePath));
            var file = Path.Combine(folder, name);
            try
            {
                if (name == "generate_204")
                {
                    context.Response.StatusCode = 204;
                }
                else if (name.Length > 0 && File.Exists(file))
                {
                    using var stream = File.OpenRead(file);
                    context.Response.ContentLength64 = stream.Length;
                    stream.CopyTo(context.Response.OutputStream);
                }
                else if (name.StartsWith("releases.") && name.EndsWith(".json"))
                {
                    // A folder without a feed for the asked channel holds no release: an empty feed.
                    context.Response.OutputStream.Write("{\"Assets\":[]}"u8);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} -> {context.Response.StatusCode}");
                context.Response.Close();
            }
            catch (Exception ex)
            {
                // The client went away mid-answer (an aborted download): drop it and keep serving.
                Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} -> aborted ({ex.Message})");
                context.Response.Abort();
            }
        }
    }
}

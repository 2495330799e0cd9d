/*
 * Collects every literal avares URI from the source files of the two projects and checks that each
 * one opens as XAML, as an asset folder or as an asset. It also checks through reflection that no
 * language resource string is empty. Failures are gathered into one list, so a single run reports
 * every bad URI or empty string.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Avalonia.Headless.XUnit;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;
using Xunit;

namespace BELDATIX.Tests;

public partial class ResourceTests
{
    [GeneratedRegex("avares://[^\"'<>\\s)]+")]
    private static partial Regex AvaresUri();

    /// <summary>
    /// Captures the path in a Remove="..." attribute; paths holding * are not matched, so files
    /// under wildcard removals are still scanned.
    /// </summary>
    [GeneratedRegex("Remove=\"([^\"*]+)\"")]
    private static partial Regex RemovedFile();

    /// <summary>
    /// The literal avares URIs of the sources that the two projects build (XAML and C#; comments,
    /// base URIs and files left out of the build aside); URIs with a placeholder ({...}) are built
    /// by code.
    /// </summary>
    private static SortedSet<string> LiteralUris()
    {
        var root = TestEnvironment.RepositoryRoot;
        var uris = new SortedSet<string>();
        foreach (var (folder, project) in new[] { ("001_BELDATIXControls", "BELDATIX.Controls.csproj"), ("002_BELDATIX", "BELDATIX.csproj") })
        {
            // Both sides are made full paths, so a removed file is matched whatever the separators
            // or relative form.
            var left = RemovedFile().Matches(File.ReadAllText(Path.Combine(root, folder, project)))
                .Select(m => Path.GetFullPath(Path.Combine(root, folder, m.Groups[1].Value))).ToHashSet();
            foreach (var file in Directory.EnumerateFiles(Path.Combine(root, folder, "src"), "*.*", SearchOption.AllDirectories)
                         .Where(f => f.EndsWith(".cs") || f.EndsWith(".axaml") || f.EndsWith(".xaml"))
                         .Where(f => !left.Contains(Path.GetFullPath(f))))
                // Base URIs that relative paths resolve against (SvgControl, BaseUri) name no resource.
                foreach (var line in File.ReadLines(file).Where(l => !l.TrimStart().StartsWith("//") && !l.TrimStart().StartsWith("<!--")
                                                                     && !l.Contains("SvgControl(") && !l.Contains("BaseUri")))
                    foreach (Match match in AvaresUri().Matches(line))
                        if (!match.Value.Contains('{'))
                            uris.Add(match.Value);
        }
        return uris;
    }

    [AvaloniaFact]
    public void EveryLiteralAvaresUri_OfTheXamlAndCode_Opens()
    {
        var uris = LiteralUris();
        Assert.NotEmpty(uris);
        var missing = new List<string>();
        foreach (var text in uris)
        {
            try
            {
                // The fragment after # is dropped before the URI is parsed.
                var uri = new Uri(text.Split('#')[0]);
                var path = uri.AbsolutePath;
                // XAML is loaded as markup, a path with no extension must list at least one asset,
                // and anything else must open as a stream.
                if (path.EndsWith(".axaml") || path.EndsWith(".xaml"))
                    AvaloniaXamlLoader.Load(uri);
                else if (!Path.HasExtension(path))
                    Assert.NotEmpty(AssetLoader.GetAssets(uri, null)); // a folder, e.g. of fonts
                else
                    AssetLoader.Open(uri).Dispose();
            }
            catch (Exception ex)
            {
                // Only the first line of the message is kept, so each failure fits on one report
                // line.
                missing.Add($"{text}: {ex.GetType().Name} {ex.Message.Split('\n')[0]}");
            }
        }
        Assert.True(missing.Count == 0, $"{missing.Count} of {uris.Count} URIs do not open:\n" + string.Join("\n", missing));
    }

    [Fact]
    public void EveryLanguageString_IsNonEmpty()
    {
        var strings = typeof(BELDATIX.Assets.Languages.Resources)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(string))
            .ToList();
        Assert.NotEmpty(strings);
        // Null, empty or whitespace-only values count as empty, and the names of all of them go
        // into the failure message.
        var empty = strings.Where(p => string.IsNullOrWhiteSpace((string?)p.GetValue(null))).Select(p => p.Name).ToList();
        Assert.True(empty.Count == 0, "Empty: " + string.Join(", ", empty));
    }
}

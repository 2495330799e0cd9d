/*
 * Finds installed games on Windows by reading three launchers' local records: the Riot install
 * list in JSON, Steam's registry entry with its library file and app manifests, and Epic's .item
 * manifests. Each hit becomes a GameLinkItem with a name, an executable path and a thumbnail.
 * ScanGames runs the three scanners in a fixed order and joins their lists without removing
 * duplicates. The scanners share only the excludeKeywords filter, and each one catches its own
 * exceptions, so bad data from one launcher gives fewer results from that launcher instead of a
 * failed scan. On other operating systems the result is an empty collection.
 */
using System.Text.Json;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.GameProfile;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using Serilog;
using System.Linq;
namespace BELDATIX.Commons;
public class ScanGamesHelper
{
    /// <summary>
    /// Keywords are matched as case-insensitive substrings of the whole executable path, not just
    /// the file name, so folder names count too. For example, C:\Games\Foo\Binaries\Win64\Foo.exe
    /// is dropped because its path contains Win64. Because case is ignored, an entry such as
    /// launcher also drops any path with a folder named Launcher.
    /// </summary>
    private readonly string[] excludeKeywords = {
        "DXSETUP", "vcredist", "UnityCrashHandler", "RiotClientServices",
        "RiotClientUx", "Report", "Helper", "Win64", "Win86",
        "Crash", "Handler", "Unreal", "Process", "compilew",
        "launcher", "installer", "process"
    };

    /// <summary>
    /// Returns a new collection on each call, ordered Riot, then Steam, then Epic. A game found by
    /// two scanners appears twice.
    /// </summary>
    public ObservableCollection<GameLinkItem> ScanGames()
    {
        var results = new List<GameLinkItem>();

        if (OperatingSystem.IsWindows())
        {
            results.AddRange(ScanRiotGames());
            results.AddRange(ScanSteamGames());
            results.AddRange(ScanEpicGames());
        }
        return new ObservableCollection<GameLinkItem>(results);
    }
    /// <summary>
    /// Quét danh sách game từ thư mục Riot Games
    /// </summary>
    private List<GameLinkItem> ScanRiotGames()
    {
        var results = new List<GameLinkItem>();

        if (!OperatingSystem.IsWindows()) return results;
        // The install list is read from the machine-wide common application data folder, typically
        // C:\ProgramData\Riot Games\RiotClientInstalls.json. If the file is absent, the method
        // returns an empty list and logs nothing.
        var jsonPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Riot Games", "RiotClientInstalls.json");

        if (!File.Exists(jsonPath)) return results;

        try
        {

            var jsonText = File.ReadAllText(jsonPath);
            using var jsonDoc = JsonDocument.Parse(jsonText);

            var root = jsonDoc.RootElement;
            // Only the associated_client object is read. Its property names are treated as install
            // folders and its values are ignored.
            if (!root.TryGetProperty("associated_client", out JsonElement associatedClient))
                return results;

            foreach (JsonProperty kvp in associatedClient.EnumerateObject())
            {
                // The names use forward slashes, so C:/Games/Foo/ becomes C:\Games\Foo\ before the
                // existence check. Folders missing on disk are skipped silently.
                var path = kvp.Name.Replace("/", "\\");
                if (Directory.Exists(path))
                {
                    // The search covers every subfolder of the install. If any subfolder cannot be
                    // read, GetFiles throws and the catch below ends the whole Riot scan.
                    var exeCandidates = Directory.GetFiles(path, "*.exe", SearchOption.AllDirectories)
                        .Where(f => !excludeKeywords.Any(k => f.Contains(k, StringComparison.OrdinalIgnoreCase)))
                        .ToList();

                    // At most one game is produced per install folder. A path containing either of
                    // the two preferred names wins; otherwise the first candidate in the order
                    // GetFiles returned them is used.
                    if (exeCandidates.Count != 0)
                    {
                        // Chọn thử tên có vẻ là chính
                        var exePath = exeCandidates.FirstOrDefault(f =>
                            f.Contains("LeagueClient", StringComparison.OrdinalIgnoreCase) ||
                            f.Contains("VALORANT", StringComparison.OrdinalIgnoreCase)) ?? exeCandidates.First();

                        // The display name is the executable's file name without its extension,
                        // not the folder name.
                        var name = Path.GetFileNameWithoutExtension(exePath);
                        var game = new GameLinkItem
                        {
                            Name = name,
                            Path = exePath,
                            IconBase64 = GameLinkThumbnailHelper.GetThumbnail(exePath)
                        };
                        results.Add(game);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception here stops the loop, whether it comes from malformed JSON, a bad path
            // or an access error during the recursive search. Games already added are still
            // returned.
            Log.Error("Failed to read or serialize JSON: " + ex.Message);

        }
        return results;
    }
    /// <summary>
    /// Quét danh sách game từ Steam
    /// </summary>
    private List<GameLinkItem> ScanSteamGames()
    {
        var results = new List<GameLinkItem>();
        try
        {
            // Library folders come from libraryfolders.vdf. An empty list, for example when Steam
            // is not in the registry or the file is missing or too large, makes this method return
            // no games.
            var steamLibraries = ParseSteamLibraryFolders();
            foreach (string library in steamLibraries)
            {
                var appsPath = Path.Combine(library, "steamapps");
                if (Directory.Exists(appsPath))
                {
                    // Each appmanifest_*.acf file in a library's steamapps folder describes one
                    // installed app. The files are searched as plain text with regular expressions
                    // rather than parsed as a tree.
                    var manifestFiles = Directory.GetFiles(appsPath, "appmanifest_*.acf");
                    foreach (var file in manifestFiles)
                    {
                        var content = File.ReadAllText(file);
                        // Both patterns capture the first quoted value after the key, using a lazy
                        // match. With no match, Groups[1].Value is an empty string, which the next
                        // check rejects. The captured name only has to be non-empty; it is not
                        // what gets displayed.
                        var name = Regex.Match(content, "\"name\"\\s+\"(.+?)\"").Groups[1].Value;
                        var installDir = Regex.Match(content, "\"installdir\"\\s+\"(.+?)\"").Groups[1].Value;

                        // The game folder must exist at steamapps\common\<installdir>. Manifests
                        // whose folder is gone are skipped.
                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(installDir) && Directory.Exists(Path.Combine(appsPath, "common", installDir)))
                        {
                            var exeFiles = Directory.GetFiles(Path.Combine(appsPath, "common", installDir), "*.exe", SearchOption.AllDirectories)
                                .Where(f => !excludeKeywords.Any(k => f.Contains(k, StringComparison.OrdinalIgnoreCase)))
                                .ToList();

                            if (exeFiles.Count != 0)
                            {
                                // There is no preferred name here, unlike the Riot scan. The first
                                // non-excluded executable in enumeration order becomes the link,
                                // and its file name becomes the display name.
                                var exePath = exeFiles.First();
                                var displayName = Path.GetFileNameWithoutExtension(exePath);
                                var game = new GameLinkItem
                                {
                                    Name = displayName,
                                    Path = exePath,
                                    IconBase64 = GameLinkThumbnailHelper.GetThumbnail(exePath)
                                };
                                results.Add(game);
                            }
                        }
                    }
                }
            }
        }
        catch { }
        // The empty catch above discards every exception, so a failure in one library or manifest
        // ends the Steam scan with whatever was collected, and nothing is logged.
        return results;
    }

    /// <summary>
    /// Reads the Steam folder from SteamPath under the per-user key first, then from InstallPath
    /// under the machine key's Wow6432Node view. The result is returned as Base64 of its UTF-8
    /// bytes, which ParseSteamLibraryFolders, the only caller in this class, decodes straight back.
    /// Returns null off Windows or when neither value is a non-blank string.
    /// </summary>
    private string? GetSteamBasePathBase64()
    {
        if (!OperatingSystem.IsWindows()) return null;

        string? steamPath = null;

        // Dò CurrentUser
        using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Valve\Steam"))
        {
            // A missing key yields null through ?., and a value that is not a string becomes null
            // through as.
            steamPath = key?.GetValue("SteamPath") as string;
        }

        // Nếu không có thì dò LocalMachine
        if (string.IsNullOrWhiteSpace(steamPath))
        {
            using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Valve\Steam");
            steamPath = key?.GetValue("InstallPath") as string;
        }

        // Nếu không tìm thấy thì trả null
        if (string.IsNullOrWhiteSpace(steamPath))
            return null;

        // Encode base64 trực tiếp
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(steamPath));
    }
    /// <summary>
    /// Builds the list of Steam library roots from steamapps\libraryfolders.vdf. Every early exit
    /// returns what was added so far, which is empty before the regex loop, and exceptions are
    /// logged rather than thrown.
    /// </summary>
    private List<string> ParseSteamLibraryFolders()
    {
        var libraries = new List<string>();
        try
        {
            // Lấy base64 từ registry và giải mã
            var base64Path = GetSteamBasePathBase64();
            if (base64Path == null) return libraries;

            // Reverses the encoding done in GetSteamBasePathBase64, giving back the registry
            // string.
            var steamBase = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64Path));
            if (string.IsNullOrWhiteSpace(steamBase)) return libraries;

            // Chuẩn hóa đường dẫn
            steamBase = Path.GetFullPath(steamBase);
            // GetFullPath has already turned a relative or forward-slash registry value into an
            // absolute path with the platform separator, so the existence test and the prefix
            // check below compare like with like.
            if (!Directory.Exists(steamBase)) return libraries;

            // Ghép đường dẫn an toàn
            var vdfPath = Path.GetFullPath(Path.Combine(steamBase, "steamapps", "libraryfolders.vdf"));

            // Xác thực: phải nằm trong thư mục steamapps hợp lệ
            if (!vdfPath.StartsWith(Path.GetFullPath(Path.Combine(steamBase, "steamapps")) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                // The prefix check is case-insensitive and includes a trailing separator.
                // C:\Steam\steamapps\libraryfolders.vdf passes, while a combined path that
                // resolves outside steamBase\steamapps\ ends with an empty list.
                return libraries;
            }

            // Kiểm tra file tồn tại và không quá lớn (phòng xử lý độc hại)
            var fileInfo = new FileInfo(vdfPath);
            // 5 * 1024 * 1024 is 5,242,880 bytes. A file larger than that, or a missing file,
            // yields no libraries.
            if (!fileInfo.Exists || fileInfo.Length > 5 * 1024 * 1024)
            {
                return libraries;
            }

            // Đọc và phân tích file
            var content = File.ReadAllText(vdfPath);
            // Every quoted value following a "path" key anywhere in the file is taken. Nesting is
            // not checked, so any key spelled path counts.
            var matches = Regex.Matches(content, "\"path\"\\s*\"([^\"]+)\"");
            foreach (Match match in matches)
            {
                // The file text stores backslashes doubled, so a value written D:\\SteamLibrary
                // becomes D:\SteamLibrary. Folders that no longer exist are dropped.
                var folder = match.Groups[1].Value.Replace("\\\\", "\\");
                if (Directory.Exists(folder))
                    libraries.Add(folder);
            }
        }
        catch (Exception ex)
        {
            Log.Error($"[ParseSteamLibraryFolders] failed: {ex.Message}");
        }
        return libraries;
    }

    /// <summary>
    /// Tìm kiếm Game từ cửa hàng Epic
    /// </summary>
    private List<GameLinkItem> ScanEpicGames()
    {
        var results = new List<GameLinkItem>();

        if (!OperatingSystem.IsWindows())
            return results;

        // Epic keeps its manifests under the machine-wide common application data folder. Each
        // .item file there is read as one JSON document.
        var manifestsDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Epic", "EpicGamesLauncher", "Data", "Manifests");

        if (!Directory.Exists(manifestsDir))
            return results;

        try
        {
            // Only the top folder is listed; subfolders are not searched.
            foreach (var itemPath in Directory.GetFiles(manifestsDir, "*.item", SearchOption.TopDirectoryOnly))
            {
                var jsonText = File.ReadAllText(itemPath);
                using var jsonDoc = JsonDocument.Parse(jsonText);
                var root = jsonDoc.RootElement;

                // Lấy thông tin cần thiết
                if (!root.TryGetProperty("InstallLocation", out JsonElement installLocationEl)) continue;
                // An entry lacking either property is skipped, not treated as an error.
                if (!root.TryGetProperty("LaunchExecutable", out JsonElement launchExecutableEl)) continue;

                // GetString returns null for a JSON null, which becomes empty here and is skipped
                // below. A number or other non-string value makes GetString throw, and the catch
                // then ends the whole Epic loop.
                var installLocation = installLocationEl.GetString() ?? string.Empty;
                var launchExe = launchExecutableEl.GetString() ?? string.Empty;

                if (string.IsNullOrEmpty(launchExe) || string.IsNullOrEmpty(installLocation)) continue;
                // For example, an InstallLocation of C:\Games\Foo and a LaunchExecutable of
                // Bin\Foo.exe give C:\Games\Foo\Bin\Foo.exe. If LaunchExecutable is itself rooted,
                // Path.Combine returns it unchanged.
                var exePath = Path.Combine(installLocation, launchExe);

                // Epic results do not go through excludeKeywords; the manifest's LaunchExecutable
                // alone decides the link, and its file name becomes the display name.
                var displayName = Path.GetFileNameWithoutExtension(exePath);

                var game = new GameLinkItem
                {
                    Name = displayName,
                    Path = exePath,
                    IconBase64 = GameLinkThumbnailHelper.GetThumbnail(exePath)
                };
                results.Add(game);
            }
        }
        catch
        {
            // bỏ qua lỗi truy cập hoặc parse file
        }

        return results;
    }

}

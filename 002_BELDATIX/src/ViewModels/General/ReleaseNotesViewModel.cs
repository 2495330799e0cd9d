/*
 * Shows release notes for a chosen version, with the version list built from fixed dated entries
 * plus notes fetched through AppUpdateService. Fixed entries carry a yyyyMMdd key in Content, and
 * their date, link text and note body are looked up from that key. Fetched entries carry the note
 * text itself in Content. OnSelectedVersionChanged tells the two apart by whether Content parses
 * as a date. The commands send navigation messages or launch a browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Messages;
using BELDATIX.Services.Containers;
using Serilog;
using Splat;

namespace BELDATIX.ViewModels.General;

public partial class ReleaseNotesViewModel : ObservableObject
{
    /// <summary>
    /// Target that GoBack hands back to the overlay.
    /// </summary>
    private readonly SettingsViewModel _parentViewModel;

    [ObservableProperty] private ObservableCollection<ListItemInfo> _versionItems;

    [ObservableProperty] private ListItemInfo _selectedVersion;
    [ObservableProperty] private string _releaseNotesContent = string.Empty;
    [ObservableProperty] private string _linkTextContent = string.Empty;
    [ObservableProperty] private string _selectedVersionDate = string.Empty;
    /// <summary>
    /// Reset to (0, 0) on every successful selection change so each version's notes start from the
    /// top.
    /// </summary>
    [ObservableProperty] private Vector? _scrollOffset;

    public ReleaseNotesViewModel(SettingsViewModel parentViewModel)
    {
        _parentViewModel = parentViewModel;

        LoadReleaseNotesVersions();
    }

    /// <summary>
    /// Runs unawaited from the constructor, so VersionItems stays unset until the fetch returns and
    /// the list is built.
    /// </summary>
    private async void LoadReleaseNotesVersions()
    {
        // Each Content is a yyyyMMdd key; OnSelectedVersionChanged relies on it parsing as a date
        // and on the ReleaseNotes resources and link cases using the same keys.
        var items = new List<ListItemInfo>
        {
            new() { Name = "Nov 2026 Release", Content = "20261104" },
            new() { Name = "Oct 2026 Release", Content = "20261006" },
            new() { Name = "Aug 2026 Release", Content = "20260811" },
            new() { Name = "Jun 2026 Patch 2", Content = "20260804" },
            new() { Name = "Jun 2026 Patch", Content = "20260617" },
            new() { Name = "Jun 2026 Release", Content = "20260615" },
            new() { Name = "Apr 2026 Release", Content = "20260430" },
            new() { Name = "Mar 2026 Release 2", Content = "20260331" },
            new() { Name = "Mar 2026 Release", Content = "20260310" },
            new() { Name = "Jan 2026 Release", Content = "20260129" },
            new() { Name = "Dec 2025 Release 2", Content = "20251224" },
            new() { Name = "Dec 2025 Patch", Content = "20251215" },
            new() { Name = "Dec 2025 Release", Content = "20251201" },
            new() { Name = "Nov 2025 Release", Content = "20251117" },
            new() { Name = "Sep 2025 Release", Content = "20250925" },
            new() { Name = "Aug 2025 Patch", Content = "20250823" },
            new() { Name = "Aug 2025 Release", Content = "20250815" }
        };

        var appUpdateService = AppLocator.Current.GetRequiredService<IContainerService, AppUpdateService>();
        var releaseNotes = await appUpdateService.GetReleaseNotesAsync();
        if (releaseNotes != null)
        {
            releaseNotes.Reverse();
            foreach (var content in releaseNotes)
                if (!string.IsNullOrEmpty(content))
                {
                    // Splitting on all three line-ending styles lets notes from any platform be
                    // read line by line.
                    var lines = content.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    var version = "";
                    var notes = "";
                    // Any "### " line sets the version name, with a later heading replacing an
                    // earlier one; every other line, including blank ones, is added to the notes.
                    // For "### 1.2\nMay 1\nFixed X" the name is "1.2" and the notes are "May 1",
                    // then "Fixed X", each followed by Environment.NewLine.
                    for (var i = 0; i < lines.Length; i++)
                        if (lines[i].StartsWith("### "))
                            version = lines[i].Substring(4);
                        else
                            notes = notes + lines[i] + Environment.NewLine;
                    // Inserting at index 0 puts each parsed entry ahead of the fixed list and of
                    // entries parsed before it, so the last one iterated ends up first.
                    items.Insert(0, new ListItemInfo { Name = version, Content = notes });
                }
        }

        VersionItems = new ObservableCollection<ListItemInfo>(items);
        // Selecting the first item fires OnSelectedVersionChanged, which fills in the detail
        // properties.
        if (VersionItems.Count > 0) SelectedVersion = VersionItems[0];
    }

    private void LoadVersionReleaseDate(string version)
    {
        var dtVersion = DateTime.ParseExact(version, "yyyyMMdd", CultureInfo.InvariantCulture);
        // The format string has no culture, so month names follow the current culture; "20250815"
        // gives "August 15, 2025" in English.
        var dateString = dtVersion.ToString("MMMM dd, yyyy");

        SelectedVersionDate = dateString ?? "";
    }

    /// <summary>
    /// Picks the link phrase for a known key; any other key, fetched entries included, clears it.
    /// </summary>
    private void LoadLinkTextContent(string version)
    {
        switch (version)
        {
            case "20260811":
                LinkTextContent = "Let us know what you think about BELDATIX on our survey form";
                break;
            case "20260804":
                LinkTextContent = "Let us know what you think on our feedback form!";
                break;
            case "20260617":
                LinkTextContent = "let us know what you think!";
                break;
            case "20260615":
            case "20260430":
                LinkTextContent = "Let us know what you think!";
                break;
            case "20260331":
                LinkTextContent = "by filling out our beta feedback survey here";
                break;
            case "20260129":
            case "20251224":
                LinkTextContent = "let us know";
                break;
            case "20251215":
                LinkTextContent = "all—your feedback";
                break;
            case "20251117":
            case "20251201":
            case "20250925":
                LinkTextContent = "Let us know what you think of our latest build by filling out our survey here";
                break;
            case "20250823":
                LinkTextContent = "we’d love to hear any feedback you have about the app so far";
                break;
            case "20250815":
                LinkTextContent = "We’d love for you to let us know what you think";
                break;
            default:
                LinkTextContent = "";
                break;
        }
    }

    private void LoadReleaseNotesContent(string version)
    {
        // Looks up the resource named "Release" plus the key, such as "Release20250815"; a missing
        // resource leaves the content empty.
        var releaseNoteContent = ReleaseNotes.ResourceManager.GetString("Release" + version);

        ReleaseNotesContent = releaseNoteContent ?? string.Empty;
    }

    [RelayCommand]
    public void GoBack()
    {
        // Swaps the overlay back to the settings view model this page was opened from.
        WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
        {
            NewOverlayViewModel = _parentViewModel
        });
    }

    [RelayCommand]
    private static void OpenWebLink(string url)
    {
        // Failures are logged and not rethrown, so a link that cannot be opened leaves the page as
        // it is.
        try
        {
            var psi = CommonUtils.GetLaunchBrowserProcessStartInfo(url);
            if (psi != null)
                Process.Start(psi);
            else
                Log.Error("Failed to create ProcessStartInfo:" + url);
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"Failed to open link:{url}");
        }
    }

    [RelayCommand]
    public void CloseSettings()
    {
        // A null overlay view model closes the overlay entirely, not just this page.
        WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
        {
            NewOverlayViewModel = null // Close the settings
        });
    }

    /// <summary>
    /// Called by the generated SelectedVersion setter; a null or empty Content leaves the previous
    /// details shown.
    /// </summary>
    partial void OnSelectedVersionChanged(ListItemInfo? value)
    {
        if (value != null)
        {
            var version = value.Content?.ToString() ?? string.Empty;
            if (version != string.Empty)
                try
                {
                    // Serves only as a test: a FormatException routes fetched entries, whose
                    // Content is note text, to the catch branch.
                    DateTime.ParseExact(version, "yyyyMMdd", CultureInfo.InvariantCulture);
                    LoadVersionReleaseDate(version);
                    LoadLinkTextContent(version);
                    LoadReleaseNotesContent(version);
                    ScrollOffset = new Vector(0, 0);
                }
                catch (FormatException)
                {
                    // The first notes line stands in for the date and the remaining lines become
                    // the body, both split on the same Environment.NewLine the notes were joined
                    // with; the link text is left unchanged.
                    SelectedVersionDate = version.Split(Environment.NewLine)[0];
                    ReleaseNotesContent = string.Join(Environment.NewLine, version.Split(Environment.NewLine).Skip(1));
                    ScrollOffset = new Vector(0, 0);
                }
        }
    }
}

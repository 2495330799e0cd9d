/*
 * Holds a preset name and its list of float gains, stored as the JSON keys "name" and "gains"
 * through Newtonsoft.Json.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Serilog;

namespace BELDATIX.ViewModels.Apps;

public class EqPreset
{
    [JsonProperty("name")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// A newly constructed preset starts with an empty list, not null.
    /// </summary>
    [JsonProperty("gains")]
    public List<float> Gains { get; set; } = new List<float>();
}

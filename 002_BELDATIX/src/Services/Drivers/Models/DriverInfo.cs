/*
 * A plain settable record of driver details: published and original names, class name, provider
 * and version.
 */
using System;

namespace BELDATIX.Services.Drivers.Models;

public class DriverInfo
{
    public string PublishedName { get; set; }
    public string OriginalName { get; set; }
    public string ClassName { get; set; }
    public Version Version { get; set; }
    public string Provider { get; set; }
}

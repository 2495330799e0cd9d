/*
 * Enumerates five placement slots, three left-side variants plus middle and right; UpperLeft, the
 * first member, is the default value.
 */
using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.IPC;
using BELDATIX.Messages;
using BELDATIX.Models.Storages;
using BELDATIX.Services;
using BELDATIX.Services.Containers;
using Microsoft.Win32;

namespace BELDATIX.ViewModels.Settings;

public enum PlaceHolder
{
    UpperLeft,
    LowerLeft,
    Left,
    Middle,
    Right,
}

/*
 * Builds a confirmation dialog for a DialogType and shows it over the desktop main window, handing
 * back its result. Each known type fills the modal's title, body and button labels from the
 * localized resources, and some add a checkbox instead of a second button. When the app has no
 * classic desktop lifetime or no main window, or the type has no case, no dialog appears and
 * default(T) is returned, so callers must treat that value as no answer.
 */
using Avalonia.Controls.ApplicationLifetimes;
using BELDATIX.Controls.Dialogs;
using Lang = BELDATIX.Assets.Languages.Resources;

namespace BELDATIX.Controls
{
    internal static class DialogTypeExtension
    {
        internal static async Task<T> ShowDialog<T>(this DialogType dialogType)
        {
            // The modal needs an owner window, so this works only under a classic desktop lifetime
            // once MainWindow has been set.
            if (Avalonia.Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifetime &&
                lifetime.MainWindow != null)
            {
                var modal = new ConfirmationModal();

                switch (dialogType)
                {
                    case DialogType.ResetToDefault:
                        {
                            modal.Title = Lang.ResetToDefaultTitle;
                            modal.Text = Lang.ResetToDefaultContent;
                            modal.PrimaryText = Lang.Reset;
                            modal.SecondaryText = Lang.Cancel;
                            break;
                        }
                    case DialogType.SoftwareUpdate:
                        {
                            modal.Title = Lang.SoftwareUpdateTitle;
                            modal.Text = Lang.SoftwareUpdateContent;
                            modal.PrimaryText = Lang.UpdateNow;
                            modal.SecondaryText = Lang.Later;
                            break;
                        }
                    case DialogType.SoftwareRestart:
                        {
                            // The restart prompt reuses the update title and differs only in its
                            // body text and primary label.
                            modal.Title = Lang.SoftwareUpdateTitle;
                            modal.Text = Lang.SoftwareRestartContent;
                            modal.PrimaryText = Lang.RestartNow;
                            modal.SecondaryText = Lang.Later;
                            break;
                        }
                    case DialogType.WarningAudio12Ch:
                        {
                            modal.Title = Lang.Audio12ChWarningTitle;
                            modal.Text = Lang.Audio12ChWarningDesc;
                            modal.PrimaryText = Lang.GotIt;
                            modal.CheckboxText = Lang.DontShowThisAgain;
                            // The checkbox starts from the stored never-show choice; the two
                            // mode-switch cases below leave IsChecked at the modal's own initial
                            // value.
                            modal.IsChecked = StorageCenter.Instance.GetAppStorage().Audio12ChWarningDialogNeverShowChecked;
                            break;
                        }
                    case DialogType.SwitchToSWMode:
                        {
                            modal.Title = Lang.SoftwareModeTitle;
                            modal.Text = Lang.SoftwareModeDescription;
                            // Only a primary button is set here, so these informational dialogs
                            // offer no cancel choice.
                            modal.PrimaryText = Lang.GotIt;
                            modal.CheckboxText = Lang.DontShowThisAgain;
                            break;
                        }
                    case DialogType.SwitchToHWMode:
                        {
                            modal.Title = Lang.HardwareModeTitle;
                            modal.Text = Lang.HardwareModeDescription;
                            modal.PrimaryText = Lang.GotIt;
                            modal.CheckboxText = Lang.DontShowThisAgain;
                            break;
                        }
                    case DialogType.ClearAllInstantPairDevice:
                        {
                            modal.Title = Lang.InstantPairClearAllDeviceDialog1;
                            modal.Text = Lang.InstantPairClearAllDeviceDialog2;
                            modal.PrimaryText = Lang.Reset;
                            modal.SecondaryText = Lang.Cancel;
                            break;
                        }
                    default:
                        return default;
                }

                // Waits until the modal closes; the T returned, and how it encodes the button or
                // checkbox choice, comes from ConfirmationModal.
                return await modal.ShowDialog<T>(lifetime.MainWindow);
            }

            return default;
        }
    }
}

/*
 * Turns a HomeCardItem into a live lights preview control for display and leaves any other value
 * without a control. The item becomes both the control's DataContext and the source of its preview
 * configuration. Visual-tree events then flip the item's IsActive flag: on while the control is
 * shown, off once it is removed.
 */
using System;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.General;
using CommunicationHub;

namespace BELDATIX.Views.General {
    public class PreviewControlConverter : IValueConverter {
        public static readonly PreviewControlConverter Instance = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is HomeCardItem profile) {
                // ClutchTachi products get their own preview control type, and every other product
                // uses the general lights preview.
                if (profile.Product == Products.ClutchTachi) {
                    var preview = new BELDATIX.Controls.Previews.ClutchTachi.LightsPreviewControl();
                    preview.AttachedToVisualTree += Control_AttachedToVisualTree;
                    preview.DetachedFromVisualTree += Control_DetachedFromVisualTree;
                    preview.DataContext = profile;
                    // The `as` cast leaves Config null when PreviewConfig is not a
                    // LightsPreviewConfig.
                    preview.Config = profile.PreviewConfig as LightsPreviewConfig;
                    return preview;
                } else {
                    var preview = new BELDATIX.Controls.Previews.LightsPreviewControl();
                    preview.AttachedToVisualTree += Control_AttachedToVisualTree;
                    preview.DetachedFromVisualTree += Control_DetachedFromVisualTree;
                    preview.DataContext = profile;
                    preview.Config = profile.PreviewConfig as LightsPreviewConfig;
                    return preview;
                }
            }

            // Any value that is not a HomeCardItem, null included, yields no control.
            return null;
        }

        private void Control_AttachedToVisualTree(object sender, Avalonia.VisualTreeAttachmentEventArgs e) {
            if ((sender as Control)?.DataContext is not HomeCardItem profile) {
                return;
            }
            profile.IsActive = true;
        }

        private void Control_DetachedFromVisualTree(object sender, Avalonia.VisualTreeAttachmentEventArgs e) {
            var control = sender as Control;

            if (control?.DataContext is not HomeCardItem profile) {
                return;
            }

            profile.IsActive = false;
            // Both handlers come off on the first detach, so if the same control is attached again
            // it no longer sets IsActive.
            control.AttachedToVisualTree -= Control_AttachedToVisualTree;
            control.DetachedFromVisualTree -= Control_DetachedFromVisualTree;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Conversion only runs from item to control.
            throw new NotSupportedException();
        }
    }
}

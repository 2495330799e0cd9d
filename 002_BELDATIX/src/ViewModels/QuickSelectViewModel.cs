/*
 * Drives a quick-select toolbar. Items lists the buttons, and ButtonClicked keeps at most one of
 * them highlighted. It reports the clicked action and that action's new highlight state through
 * QuickSelectActionClicked. Each item's Name is derived from its Action whenever the action is
 * set.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Extensions;

namespace BELDATIX.ViewModels
{
    public partial class QuickSelectViewModel : ObservableRecipient
    {
        public event Action<QuickSelectAction, bool> QuickSelectActionClicked;

        [ObservableProperty]
        private ObservableCollection<QuickSelectItem> _items = new()
        {
            new QuickSelectItem
            {
                // Reset does not support highlighting, so a click on it always reports false and
                // clears every other highlight.
                Action = QuickSelectAction.Reset,
                SupportHighlight = false,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-button-selection.svg"
            },
            new QuickSelectItem { IsIntervalLine = true },
            new QuickSelectItem { Action = QuickSelectAction.All },
            new QuickSelectItem { Action = QuickSelectAction.KeyboardWASD },
            new QuickSelectItem { Action = QuickSelectAction.KeyboardQWER },
            new QuickSelectItem { Action = QuickSelectAction.KeyboardNumbers },
            new QuickSelectItem { Action = QuickSelectAction.KeyboardArrows },
            new QuickSelectItem { Action = QuickSelectAction.KeyboardFunctions }
        };

        [RelayCommand]
        public void ButtonClicked(QuickSelectItem clickedItem)
        {
            // Items without an action, such as the interval line separator, are ignored and leave
            // all highlights unchanged.
            if (clickedItem is null || !clickedItem.Action.HasValue)
                return;

            foreach (var quickSelectItem in Items)
            {
                if (quickSelectItem == clickedItem)
                {
                    // Toggles the clicked item: a highlighted item turns off and reports false,
                    // and an unhighlighted one turns on and reports true.
                    if (quickSelectItem.SupportHighlight)
                        quickSelectItem.IsHighlighted = !clickedItem.IsHighlighted;
                    else
                        quickSelectItem.IsHighlighted = false;

                    QuickSelectActionClicked?.Invoke(quickSelectItem.Action.Value, quickSelectItem.IsHighlighted);
                }
                else
                    quickSelectItem.IsHighlighted = false;
            }
        }
    }

    public partial class QuickSelectItem : ObservableObject
    {
        [ObservableProperty]
        private QuickSelectAction? _action;

        [ObservableProperty]
        private string _name = string.Empty;

        [ObservableProperty]
        private string _iconPath;

        [ObservableProperty]
        private bool _isHighlighted;

        [ObservableProperty]
        private bool _supportHighlight = true;

        [ObservableProperty]
        private bool _isIntervalLine;

        /// <summary>
        /// Runs when the initializer assigns Action, so the built-in items get their names; a null
        /// action gives an empty name.
        /// </summary>
        partial void OnActionChanged(QuickSelectAction? value)
        {
            Name = value?.GetName() ?? string.Empty;
        }
    }
}

/*
 * Records a calibration flow chosen by a view button and broadcasts it through the default weak
 * messenger, using BaseId as the token so only recipients registered for this device receive it.
 * For Reset, two messages go out in order: Reset, then Free.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.ClutchTachi;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi
{
    internal partial class ButtonSelectionViewModel : ObservableRecipient
    {
        /// <summary>Selected calibration flow. ボタンで選択された編集対象フロー。</summary>
        [ObservableProperty] private CalibrationSelectionAction _action;
        /// <summary>Target device base id. 発火先を絞り込むためのデバイス識別ID。</summary>
        [ObservableProperty] private ulong _baseId;

        [RelayCommand]
        public void ButtonClicked(string parameter)
        {
            // A parameter that does not parse as a CalibrationSelectionAction, including null, is
            // ignored. Action keeps its value and nothing is sent.
            if (Enum.TryParse<CalibrationSelectionAction>(parameter, out var result))
            {
                Action = result;
                // 通知を発火（この端末のBaseIdにのみ自身へ送信される）
                WeakReferenceMessenger.Default.Send(new CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<CalibrationSelectionAction>(result), BaseId);

                // 「取得」は押したら即Noneに戻り、UIは選択状態を維持しないクリック型ボタンになる
                if (result == CalibrationSelectionAction.Reset)
                {
                    // Action is set back before the second send, so receivers see Reset and then
                    // Free, and the bound selection ends at Free.
                    Action = CalibrationSelectionAction.Free;
                    WeakReferenceMessenger.Default.Send(new CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<CalibrationSelectionAction>(Action), BaseId);
                }
            }
        }
    }
}

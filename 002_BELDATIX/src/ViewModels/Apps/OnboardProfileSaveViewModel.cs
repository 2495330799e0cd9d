/*
 * Wraps an undo/redo history of opaque state objects and exposes CanUndo, CanRedo and CanSave for
 * binding. Callers record each new state with Execute; Undo and Redo pass the resulting current
 * state to OnHistoryRestored, and Save resets the history to the current state before invoking
 * OnSaveRequested. After Clear, or when built with the parameterless constructor, the manager is
 * null, so the flags all sync to false.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Commons;
using System;
using Action = System.Action;

namespace BELDATIX.ViewModels.Apps
{
    public partial class OnboardProfileSaveViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private bool _canUndo;

        [ObservableProperty]
        private bool _canRedo;

        [ObservableProperty]
        private bool _canSave;

        /// <summary>
        /// Undo/Redo 邏輯管理器
        /// </summary>
        private UndoRedoManager<object> _manager;

        public Action<object> OnHistoryRestored { get; set; }

        public Action OnSaveRequested { get; set; }

        [RelayCommand]
        public void Undo()
        {
            _manager?.Undo();
            SyncState();
            // Runs even without a manager, passing null to the callback in that case.
            OnHistoryRestored?.Invoke(_manager?.Current);

        }

        [RelayCommand]
        public void Redo()
        {
            _manager?.Redo();
            SyncState();
            OnHistoryRestored?.Invoke(_manager?.Current);
        }

        [RelayCommand]
        public void Save()
        {
            _manager?.ResetToCurrent();
            SyncState();
            OnSaveRequested?.Invoke();
        }

        public void Execute(object state)
        {
            _manager?.Execute(state);
            SyncState();
        }

        public void Clear()
        {
            _manager?.Clear();
            _manager = null;
            // Callbacks are dropped as well, so a cleared instance notifies nobody.
            OnHistoryRestored = null;
            OnSaveRequested = null;
            SyncState();
        }

        public object GetCurrentState()
        {
            return _manager?.Current;
        }

        private void SyncState()
        {
            CanUndo = _manager?.CanUndo ?? false;
            CanRedo = _manager?.CanRedo ?? false;

            // Save availability mirrors CanUndo.
            CanSave = CanUndo;
        }

        public static OnboardProfileSaveViewModel Create(object initialState)
        {
            return new OnboardProfileSaveViewModel()
            {
                _manager = new UndoRedoManager<object>(initialState)
            };
        }

        public OnboardProfileSaveViewModel() { }
    }
}

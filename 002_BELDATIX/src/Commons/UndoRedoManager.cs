/*
 * Tracks a current value with stacks of earlier and later values, plus a baseline that Clear
 * returns to.
 */
using System.Collections.Generic;

namespace BELDATIX.Commons;

public class UndoRedoManager<T>
{
    private T _first;
    private T _current;

    private readonly Stack<T> _undoStack = new();
    private readonly Stack<T> _redoStack = new();

    public UndoRedoManager(T initialState)
    {
        _first = initialState;
        _current = initialState;
    }


    public T Current => _current;

    /// <summary>
    /// A new state discards all redo history.
    /// </summary>
    public void Execute(T newState)
    {
        _undoStack.Push(_current);
        _current = newState;
        _redoStack.Clear();
    }

    public bool CanUndo => _undoStack.Count > 0;
    public bool CanRedo => _redoStack.Count > 0;

    public void Undo()
    {
        if (!CanUndo) return;
        _redoStack.Push(_current);
        _current = _undoStack.Pop();
    }

    public void Redo()
    {
        if (!CanRedo) return;
        _undoStack.Push(_current);
        _current = _redoStack.Pop();
    }

    /// <summary>
    /// Restores the baseline from the constructor or the last ResetToCurrent and empties both
    /// stacks.
    /// </summary>
    public void Clear()
    {
        _current = _first;
        _undoStack.Clear();
        _redoStack.Clear();
    }

    /// <summary>
    /// Makes the current state the new baseline and drops all history.
    /// </summary>
    public void ResetToCurrent()
    {
        _first = Current;
        Clear();
    }
}

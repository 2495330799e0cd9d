/*
 * Lets a Grid's row definitions be bound from a view model by mirroring an
 * ObservableCollection<RowDefinition> attached property into Grid.RowDefinitions. A single
 * observer, subscribed in the static constructor, handles each change of the attached property on
 * any Grid. It unhooks the previous collection, copies the new one into the grid and hooks its
 * CollectionChanged, so that later edits rebuild the rows.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace BELDATIX.Controls
{
    public static class GridRowBindingHelper
    {
        // For Source Of Truth to change with Binding
        public static readonly AttachedProperty<ObservableCollection<RowDefinition>> BindableRowDefinitionsProperty =
            AvaloniaProperty.RegisterAttached<Grid, ObservableCollection<RowDefinition>>(
                "BindableRowDefinitions",
                typeof(GridRowBindingHelper),
                new ObservableCollection<RowDefinition>());

        static GridRowBindingHelper()
        {
            // Add Binding on Changes Handling
            BindableRowDefinitionsProperty.Changed.Subscribe(new RowDefinitionsObserver());
        }

        public static void SetBindableRowDefinitions(AvaloniaObject element, ObservableCollection<RowDefinition> value)
        {
            element.SetValue(BindableRowDefinitionsProperty, value);
        }

        public static ObservableCollection<RowDefinition> GetBindableRowDefinitions(AvaloniaObject element)
        {
            return element.GetValue(BindableRowDefinitionsProperty);
        }

        private class RowDefinitionsObserver : IObserver<AvaloniaPropertyChangedEventArgs<ObservableCollection<RowDefinition>>>
        {
            /// <summary>
            /// Keyed weakly by Grid, so the table never keeps a grid alive; it remembers each
            /// grid's handler so it can be unhooked when the property changes again.
            /// </summary>
            private readonly ConditionalWeakTable<Grid, NotifyCollectionChangedEventHandler> handlers = new();

            public void OnNext(AvaloniaPropertyChangedEventArgs<ObservableCollection<RowDefinition>> e)
            {
                if (e.Sender is Grid grid)
                {
                    // Clear old collection handler
                    if (e.OldValue.HasValue && e.OldValue.Value != null && handlers.TryGetValue(grid, out var oldHandler))
                    {
                        e.OldValue.Value.CollectionChanged -= oldHandler;
                        handlers.Remove(grid);
                    }

                    // Rows are cleared even when the new value is null, so setting null leaves the
                    // grid with no rows.
                    grid.RowDefinitions.Clear();

                    // Subscribe to collection changes
                    if (e.NewValue.HasValue && e.NewValue.Value != null)
                    {
                        foreach (var item in e.NewValue.Value)
                        {
                            grid.RowDefinitions.Add(item);
                        }

                        // The handler holds the grid only weakly, so a long-lived collection
                        // cannot keep a discarded grid alive; once the grid is collected, the next
                        // collection change unsubscribes the handler.
                        var weakGrid = new WeakReference<Grid>(grid);
                        var collection = e.NewValue.Value;
                        // Declared before it is assigned so the lambda can refer to itself when it
                        // unsubscribes.
                        NotifyCollectionChangedEventHandler handler = null!;
                        handler = (_, _) =>
                        {
                            if (!weakGrid.TryGetTarget(out var target))
                            {
                                collection.CollectionChanged -= handler;
                                return;
                            }
                            // Any change, even a single insert, rebuilds the whole row list from
                            // the collection.
                            target.RowDefinitions.Clear();
                            foreach (var item in collection)
                            {
                                target.RowDefinitions.Add(item);
                            }
                        };
                        e.NewValue.Value.CollectionChanged += handler;
                        handlers.AddOrUpdate(grid, handler);
                    }
                }
            }

            public void OnError(Exception error) { }

            public void OnCompleted() { }
        }
    }
}

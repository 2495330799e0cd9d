/*
 * Extends ObservableCollection<T> with a per-item action runner and an append that adds items one
 * by one and ignores a null source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELDATIX.Extensions
{
    public static class CollectionExtension
    {
        public static void ForEach<T>(this ObservableCollection<T> collection, Action<T> func)
        {
            foreach (var item in collection)
            {
                // A null action does not throw; the collection is still enumerated and nothing is
                // called.
                func?.Invoke(item);
            }
        }
        
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                // Each Add raises its own change notification, so appending three items raises
                // three.
                collection.Add(item);
            }
        }
    }
}

/*
 * Provides change-notification helpers for bound view models: a base class that raises
 * PropertyChanged only when a stored value actually changes, plus extensions for tasks and
 * observable collections. SetProperty compares, stores, then calls OnPropertyChanged with the
 * caller's member name, so derived setters need no string literal. InsertRange uses reflection to
 * reach ObservableCollection's protected members, fills its inner list in one pass and raises a
 * single Reset notification instead of one Add per item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Chimera.Common;
using System.Collections.Specialized;
using IXVEVO.DeviceServices;
using System.Reflection;

namespace Chimera.Common
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Returns true only when the value differed and was stored; comparison uses object.Equals,
        /// so with storage 5 and value 5 nothing is raised and false comes back.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot cause a null invocation.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public static class TaskExtensions
    {
        public static void Forget(this Task task)
        {
            task.ConfigureAwait(false);
        }
    }

    public static class ObservableCollectionExtensions
    {
        public static void InsertRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            var ItemsList = items as List<T> ?? items.ToList();
            if (collection == null || items == null || !ItemsList.Any())
                return;
            var type = collection.GetType();
            // CheckReentrancy throws if a CollectionChanged handler is currently changing the
            // collection, the same guard the public Add applies.
            type.InvokeMember("CheckReentrancy", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, collection, null);
            // Items is the protected inner list; adding to it directly skips the per-item
            // CollectionChanged events.
            IList<T> list = type.BaseType.GetProperty("Items", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy).GetValue(collection) as IList<T>;
#pragma warning disable 645
            foreach (var val in ItemsList)
                list.Add(val);
#pragma warning restore 645
            // Count and Item[] are the property names bindings watch; the Reset that follows tells
            // views to reread the whole collection.
            type.InvokeMember("OnPropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, collection, new object[] { new PropertyChangedEventArgs("Count") });
            type.InvokeMember("OnPropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, collection, new object[] { new PropertyChangedEventArgs("Item[]") });
            type.InvokeMember("OnCollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, collection, new object[] { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) });
        }
    }
}

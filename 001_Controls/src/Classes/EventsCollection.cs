/*
 * Keeps an ordered, numbered log of events capped at 1000 entries and raises collection-change
 * notifications so a bound list can follow it. Add and Clear take a private lock and raise
 * CollectionChanged while still holding it. Handlers therefore run synchronously on the caller's
 * thread before the next change can start. When the cap is reached, the oldest entry is dropped
 * and reported as removed at index 0 before the new entry is reported as added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using UniLib;

namespace Fenralin.KAUConfig.Controls.Classes {
    public class EventsCollection : IEnumerable<Event>, INotifyCollectionChanged {
        private const int MaxCount = 1000;
        private readonly List<Event> _collection;
        private readonly object _locker;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public EventsCollection() {
            _collection = new List<Event>();
            // No handler can be attached yet, so this Reset notification returns without raising
            // anything.
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
            _locker = new object();
        }
        public void Add(Event ev) {
            lock(_locker) {
                if(_collection.Count == MaxCount) {
                    var _removedItem = _collection[0];
                    _collection.RemoveAt(0);
                    OnCollectionChanged(NotifyCollectionChangedAction.Remove, _removedItem);
                }
                var _lastItem = _collection.LastOrDefault();
                // Numbers follow the last entry rather than the count, so they keep rising after
                // old entries are dropped: with entries 1 to 1000 present, the next one gets 1001.
                // After Clear the list is empty and numbering restarts at 1.
                ev.Number = _lastItem != null ? _lastItem.Number + 1 : 1;
                _collection.Add(ev);
                OnCollectionChanged(NotifyCollectionChangedAction.Add, ev);
            }

        }
        private void OnCollectionChanged(NotifyCollectionChangedAction action, Event ev = null) {
            // Non-reset actions need the affected item; without one, nothing is raised.
            if(action != NotifyCollectionChangedAction.Reset && ev == null) { return; }
            var _handler = CollectionChanged;
            if(_handler == null) { return; }
            NotifyCollectionChangedEventArgs _args;
            switch(action) {
                case NotifyCollectionChangedAction.Remove:
                    _args = new NotifyCollectionChangedEventArgs(action, ev, 0);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _args = new NotifyCollectionChangedEventArgs(action);
                    break;
                default:
                    _args = new NotifyCollectionChangedEventArgs(action, ev);
                    break;
            }
            _handler(this, _args);
        }
        public void Clear() {
            lock(_locker) {
                _collection.Clear();
                OnCollectionChanged(NotifyCollectionChangedAction.Reset);
            }
        }
        /// <summary>
        /// Reads the list without taking the lock and throws InvalidOperationException when the log
        /// is empty.
        /// </summary>
        public Event Last() {
            return _collection.Last();
        }
        public IEnumerator<Event> GetEnumerator() {
            return _collection.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return _collection.GetEnumerator();
        }
    }
}

/*
 * A queue keyed by priority that is also a manual-reset wait handle, so threads can wait on it.
 * Every public method holds one private lock. Each mutating method refreshes the signal before
 * releasing that lock, so the handle is signaled exactly while items remain. Dequeue and Peek
 * serve the highest priority first and return null when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Talmevel.Shared
{
    public class SignalingPriorityQueue<P, T> : EventWaitHandle where P : IComparable where T : class
    {
        private SortedDictionary<P, T> data = new SortedDictionary<P, T>();
        private Object privateLock = new Object();

        public SignalingPriorityQueue()
            : base(false, EventResetMode.ManualReset)
        {
        }

        public T Dequeue()
        {
            lock (this.privateLock)
            {
                T ret = null;
                if (this.data.Count > 0)
                {
                    // SortedDictionary keeps its keys in ascending order, so Last is the largest
                    // priority: with priorities 1, 5 and 3, the item at 5 comes out first.
                    P key = this.data.Keys.Last();
                    ret = this.data[key];
                    this.data.Remove(key);
                }

                this.SetState();
                return ret;
            }
        }

        public T Peek()
        {
            lock (this.privateLock)
            {
                T ret = null;
                if (this.data.Count > 0)
                {
                    P key = this.data.Keys.Last();
                    ret = this.data[key];
                }

                return ret;
            }
        }

        public void Enqueue(P priority, T item)
        {
            lock (this.privateLock)
            {
                // The indexer replaces any item already stored at this priority, so an earlier
                // item with an equal priority is dropped rather than queued.
                this.data[priority] = item;
                this.SetState();
            }
        }

        public List<KeyValuePair<P, T>> GetItems()
        {
            lock (this.privateLock)
            {
                return this.data.ToList();
            }
        }

        public void RemoveItems(IEnumerable<P> itemPriorities)
        {
            lock (this.privateLock)
            {
                foreach (var priority in itemPriorities)
                {
                    this.data.Remove(priority);
                }

                this.SetState();
            }
        }

        private void SetState()
        {
            if (this.data.Count == 0)
            {
                this.Reset();
            }
            else
            {
                this.Set();
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace Zenmera.UniExtends
{
    /// <summary>
    /// A list whose slots can be set to null while it is walked by index, and packed afterwards
    /// with Compact. Count and the indexer include null slots until then.
    /// </summary>
    public class CompactArray<T> where T : class
    {
        private List<T> items = new List<T>();

        public CompactArray()
        {
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public T Last
        {
            get { return items[items.Count - 1]; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Takes the item out at once, so Count drops; false when it is not there.
        /// </summary>
        public bool Remove(T item)
        {
            return items.Remove(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public void SetNull(int index)
        {
            items[index] = null;
        }

        /// <summary>
        /// Drops the null slots and keeps the order of the rest.
        /// </summary>
        public void Compact()
        {
            items.RemoveAll(item => item == null);
        }

        /// <summary>
        /// Replaces the content with the slots of src.
        /// </summary>
        public void Copy(CompactArray<T> src)
        {
            items = new List<T>(src.items);
        }

        /// <summary>
        /// Visits every slot, null ones included, by index, so the action may add items or null
        /// slots.
        /// </summary>
        public void Foreach(Action<T> action)
        {
            for (int i = 0; i < items.Count; i++)
            {
                action(items[i]);
            }
        }
    }
}

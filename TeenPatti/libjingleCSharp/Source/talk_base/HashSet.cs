using System.Collections;
using System.Collections.Generic;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// A set that keeps its items in the order they were added and can be indexed.
    /// Enumerating goes over a copy, so items may be removed meanwhile.
    /// </summary>
    public class HashSet<T> : IEnumerable<T>
    {
        private List<T> items_ = new List<T>();

        public int Count
        {
            get { return items_.Count; }
        }

        public T this[int index]
        {
            get { return items_[index]; }
        }

        /// <summary>
        /// Contains is a linear scan, so Add costs O(n). A duplicate returns false and keeps its
        /// original position.
        /// </summary>
        public bool Add(T item)
        {
            if (items_.Contains(item))
            {
                return false;
            }
            items_.Add(item);
            return true;
        }

        public bool Remove(T item)
        {
            return items_.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The copy lets callers Add or Remove while iterating; those changes show only in
            // later enumerations.
            return new List<T>(items_).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

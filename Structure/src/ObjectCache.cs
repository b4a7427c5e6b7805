/*
 * A keyed object cache with an optional size limit and four eviction strategies. Three structures
 * are kept in step: m_Contents maps keys to items, m_DeletionOrder orders keys by last use, and
 * m_Keys orders them by insertion. Add evicts one item when the cache is full. Which item goes
 * depends on CacheStrategy: LRU takes the front of m_DeletionOrder, LFU takes the lowest access
 * count, FIFO takes the front of m_Keys, and Random takes any key. GetItem moves its key to the
 * end of m_DeletionOrder and raises the access count, which feeds both LRU and LFU.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    public class ObjectCache
    {
        private readonly Dictionary<string, CacheObjectItem> m_Contents = new Dictionary<string, CacheObjectItem>();
        /// <summary>
        /// Oldest use first. Add and GetItem move a key to the end, so index 0 is the least
        /// recently used key.
        /// </summary>
        private readonly List<string> m_DeletionOrder = new List<string>();
        /// <summary>
        /// Insertion order only. Reads never reorder it, which is what FIFO eviction relies on.
        /// </summary>
        private readonly List<string> m_Keys = new List<string>();
        private DBA.CacheStrategy m_CacheStrategy = DBA.CacheStrategy.LRU;
        /// <summary>
        /// Any value of 0 or below turns the limit off, because every limit check requires Limit
        /// &gt; 0.
        /// </summary>
        private long m_Limit = -1;
        private object _lockObject = new object();

        public DBA.CacheStrategy CacheStrategy
        {
            get { return m_CacheStrategy; }
            set { m_CacheStrategy = value; }
        }

        public long Limit
        {
            get { return m_Limit; }
            // Lowering the limit evicts at once. With 5 items and Limit set to 2, three items are
            // removed according to the current strategy.
            set
            {
                m_Limit = value;
                if (m_Limit > 0 && m_Limit < m_Contents.Count)
                {
                    while (m_Contents.Count > Limit)
                    {
                        RemoveLeastUsedItem();
                    }
                }
            }
        }

        public int ItemCount
        {
            get { return m_Contents.Count; }
        }

        public void Clear()
        {
            lock (_lockObject)
            {
                m_Contents.Clear();
                m_DeletionOrder.Clear();
                m_Keys.Clear();
            }
        }

        public bool Add(string key, object content)
        {
            CacheObjectItem item = new CacheObjectItem();
            lock (_lockObject)
            {
                // A duplicate key is refused; the stored content is not replaced.
                if (m_Contents.ContainsKey(key))
                    return false;

                item.Content = content;
                item.Key = key;

                if (Limit > 0 && m_Contents.Count > Limit)
                    return false;

                // Runs under the same lock as the check and the insert; Remove takes the lock
                // again, which the same thread may. With Limit 3 and 3 items, 3 + 1 > 3, so one
                // item goes and the count returns to 3.
                if (Limit > 0 && m_Contents.Count + 1 > Limit)
                    RemoveLeastUsedItem();

                m_Contents.Add(key, item);
                // Removing any copy of the key first keeps it in the list only once, at the newest
                // end.
                if (m_DeletionOrder.Contains(key))
                    m_DeletionOrder.Remove(key);
                m_DeletionOrder.Add(key);
                m_Keys.Add(key);
                return true;
            }
        }

        /// <summary>
        /// An int key becomes its decimal string, so Add(5, x) and Add("5", x) address the same
        /// entry. The Remove, GetItem and ContainsKey overloads convert the same way.
        /// </summary>
        public bool Add(int ikey, object content)
        {
            string key = ikey.ToString();
            return Add(key, content);
        }

        private void RemoveLeastUsedItem()
        {
            if (m_CacheStrategy == DBA.CacheStrategy.LRU)
            {
                // Example: Limit 3, keys a, b, c added, then GetItem("a"). The order is now b, c,
                // a, so the next Add evicts b.
                string oldestKey = null;
                if (m_DeletionOrder.Count > 0)
                    oldestKey = m_DeletionOrder[0];
                if (!string.IsNullOrEmpty(oldestKey))
                    Remove(oldestKey);
            }

            if (m_CacheStrategy == DBA.CacheStrategy.LFU)
            {
                // Only a strictly smaller count replaces the candidate, so among equal counts the
                // first key the dictionary enumerates is evicted.
                string leastUsedKey = null;
                long minAccessCount = long.MaxValue;
                lock (_lockObject)
                {
                    foreach (string key in m_Contents.Keys)
                    {
                        if (m_Contents[key].AccessCount < minAccessCount)
                        {
                            leastUsedKey = key;
                            minAccessCount = m_Contents[key].AccessCount;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(leastUsedKey))
                    Remove(leastUsedKey);
            }

            // The oldest inserted key goes, however often it was read.
            if (m_CacheStrategy == DBA.CacheStrategy.FIFO && m_Keys.Count > 0)
            {
                lock (_lockObject)
                {
                    m_DeletionOrder.Remove(m_Keys[0]);
                }
                Remove(m_Keys[0]);
            }

            if (m_CacheStrategy == DBA.CacheStrategy.Random)
            {
                Random random = new Random(DateTime.Now.Millisecond);
                Remove(m_Keys[random.Next(m_Keys.Count)]);
            }
        }

        /// <summary>
        /// Missing keys are ignored in all three structures, so removing a key twice has no effect.
        /// </summary>
        public void Remove(string key)
        {
            lock (_lockObject)
            {
                if (m_Contents.ContainsKey(key))
                    m_Contents.Remove(key);
                if (m_DeletionOrder.Contains(key))
                    m_DeletionOrder.Remove(key);
                if (m_Keys.Contains(key))
                    m_Keys.Remove(key);
            }
        }

        public void Remove(int ikey)
        {
            string key = ikey.ToString();
            Remove(key);
        }

        /// <summary>
        /// Each call stamps LastAccess, moves the key to the newest end for LRU and adds one to the
        /// count used by LFU.
        /// </summary>
        public object GetItem(string key)
        {
            lock (_lockObject)
            {
                if (m_Contents.ContainsKey(key))
                    m_Contents[key].LastAccess = DateTime.UtcNow;
                if (m_DeletionOrder.Contains(key))
                    m_DeletionOrder.Remove(key);
                m_DeletionOrder.Add(key);
                m_Contents[key].AccessCount++;
                return m_Contents[key].Content;
            }
        }

        public object GetItem(int ikey)
        {
            string key = ikey.ToString();
            return GetItem(key);
        }

        /// <summary>
        /// Unlike GetItem, this check leaves recency and access count unchanged, so it does not
        /// affect which item is evicted.
        /// </summary>
        public bool ContainsKey(string key)
        {
            lock (_lockObject)
            {
                return m_Contents.ContainsKey(key);
            }
        }

        public bool ContainsKey(int ikey)
        {
            lock (_lockObject)
            {
                string key = ikey.ToString();
                return m_Contents.ContainsKey(key);
            }
        }

        /// <summary>
        /// Added and LastAccess both start at the creation time in UTC.
        /// </summary>
        [Serializable()]
        private class CacheObjectItem
        {
            private long _mAccessCount;
            private object _mContent;
            private DateTime _mAdded = DateTime.UtcNow;
            private DateTime _mLastAccess = DateTime.UtcNow;
            public string Key;

            public object Content
            {
                get { return _mContent; }
                set { _mContent = value; }
            }

            public DateTime Added
            {
                get { return _mAdded; }
                set { _mAdded = value; }
            }

            public DateTime LastAccess
            {
                get { return _mLastAccess; }
                set { _mLastAccess = value; }
            }

            public long AccessCount
            {
                get { return _mAccessCount; }
                set { _mAccessCount = value; }
            }
        }
    }
}

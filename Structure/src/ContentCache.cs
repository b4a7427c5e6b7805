using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// File contents by checksum, up to Limit bytes in total. When an addition goes over the limit,
    /// the oldest contents are dropped first; a content larger than the limit is not kept.
    /// </summary>
    [Serializable]
    public class ContentCache
    {
        private readonly Dictionary<string, byte[]> _items = new Dictionary<string, byte[]>();

        private readonly Queue<string> _order = new Queue<string>();

        /// <summary>
        /// Largest total size of the contents in bytes.
        /// </summary>
        public long Limit { get; set; }

        /// <summary>
        /// Total size of the contents in bytes.
        /// </summary>
        public long CurrentSize { get; private set; }

        public void Add(string checksum, byte[] content)
        {
            if (checksum == null || content == null || content.Length > Limit || _items.ContainsKey(checksum))
            {
                return;
            }

            while (CurrentSize + content.Length > Limit)
            {
                var oldest = _order.Dequeue();
                CurrentSize -= _items[oldest].Length;
                _items.Remove(oldest);
            }

            _items.Add(checksum, content);
            _order.Enqueue(checksum);
            CurrentSize += content.Length;
        }

        public bool ContainsKey(string checksum)
        {
            return checksum != null && _items.ContainsKey(checksum);
        }

        public byte[] GetItem(string checksum)
        {
            return _items[checksum];
        }

        public void Clear()
        {
            _items.Clear();
            _order.Clear();
            CurrentSize = 0;
        }
    }
}

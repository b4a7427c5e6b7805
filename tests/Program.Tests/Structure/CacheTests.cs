/*
 * Fills an ObjectCache to its limit of three and adds a fourth item under each strategy, checking
 * which key is dropped. It then checks that ContentCache evicts by total byte size rather than
 * item count.
 */
using Structure;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// The item cache's eviction rules and the file content cache's size limit.
    /// </summary>
    public class CacheTests
    {
        private static ObjectCache Filled(DBA.CacheStrategy strategy)
        {
            // Keys 1 to 3 are added in order up to Limit 3, so the next Add must evict exactly one
            // item.
            var cache = new ObjectCache { CacheStrategy = strategy, Limit = 3 };
            cache.Add(1, "a");
            cache.Add(2, "b");
            cache.Add(3, "c");
            return cache;
        }

        [Fact]
        public void Lru_EvictsTheLeastRecentlyRead()
        {
            var cache = Filled(DBA.CacheStrategy.LRU);
            // Reading key 1 makes it the most recently used, so LRU drops 2, the least recently
            // touched.
            cache.GetItem(1);

            cache.Add(4, "d");

            Assert.True(cache.ContainsKey(1));
            Assert.False(cache.ContainsKey(2));
        }

        [Fact]
        public void Lfu_EvictsTheLeastOftenRead()
        {
            var cache = Filled(DBA.CacheStrategy.LFU);
            // Keys 1 and 2 are read once and key 3 never, so 3 has the lowest count and is
            // evicted.
            cache.GetItem(1);
            cache.GetItem(2);

            cache.Add(4, "d");

            Assert.False(cache.ContainsKey(3));
            Assert.Equal(3, cache.ItemCount);
        }

        [Fact]
        public void Fifo_EvictsTheOldestEvenWhenRead()
        {
            var cache = Filled(DBA.CacheStrategy.FIFO);
            // The read of key 1 must not matter: FIFO still drops the first key added.
            cache.GetItem(1);

            cache.Add(4, "d");

            Assert.False(cache.ContainsKey(1));
            Assert.True(cache.ContainsKey(4));
        }

        [Fact]
        public void Random_KeepsTheLimit()
        {
            var cache = Filled(DBA.CacheStrategy.Random);

            // Which item goes is not fixed, so only the size and the presence of the new key are
            // checked.
            cache.Add(4, "d");

            Assert.Equal(3, cache.ItemCount);
            Assert.True(cache.ContainsKey(4));
        }

        [Fact]
        public void ContentCache_OverItsLimit_DropsTheOldestAndRefusesTooLargeContent()
        {
            var cache = new ContentCache { Limit = 10 };
            // With a 10-byte limit, a and b hold 8 bytes; adding c would make 12, so the oldest,
            // a, goes and 8 remain.
            cache.Add("a", new byte[4]);
            cache.Add("b", new byte[4]);

            cache.Add("c", new byte[4]);
            // 11 bytes exceed the limit on their own; the item is not stored, and since b and c
            // stay it evicts nothing.
            cache.Add("huge", new byte[11]);

            Assert.False(cache.ContainsKey("a"));
            Assert.True(cache.ContainsKey("b") && cache.ContainsKey("c"));
            Assert.False(cache.ContainsKey("huge"));
            Assert.Equal(8, cache.CurrentSize);
        }
    }
}

/*
 * Shares the name IIndexProperty but with three type parameters, a read-only two-key indexer and a
 * covariant TValue.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IIndexProperty<in TKey1, in TKey2, out TValue>
{
  TValue this[TKey1 key1, TKey2 key2]
  {
    get;
  }
}

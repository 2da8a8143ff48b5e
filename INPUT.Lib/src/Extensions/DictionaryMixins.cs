/*
 * Appends items to the list under key, first storing an empty list when the key is missing or maps
 * to null.
 */
namespace INPUT.Lib.Extensions;

internal static class DictionaryMixins
{
    public static void SetOrAdd<TKey, T>(this IDictionary<TKey, List<T>> dictionary, TKey key, IEnumerable<T> items)
    {
        if (!dictionary.TryGetValue(key, out var list) || list is null)
        {
            dictionary[key] = list = [];
        }

        list.AddRange(items);
    }
}

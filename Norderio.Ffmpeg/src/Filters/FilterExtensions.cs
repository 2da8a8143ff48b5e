/*
 * Generic helpers for set element replacement, bulk adding and per-element actions.
 */
namespace Norderio.Ffmpeg.Filters;

internal static class FilterExtensions
{
	public static bool Replace<T>(this HashSet<T> edges, T original, T replacement)
	{
		// The replacement is added only when the original was present, so a missing original
		// leaves the set unchanged and returns false.
		bool removed = edges.Remove(original);
		if (removed)
		{
            edges.Add(replacement);
		}
		return removed;
	}
	public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> toAdd)
	{
		ArgumentNullException.ThrowIfNull(collection);
		ArgumentNullException.ThrowIfNull(toAdd);
		foreach (T item in toAdd)
		{
			collection.Add(item);
		}
	}
	public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
	{
		foreach (T t in collection)
		{
			action(t);
		}
	}
}

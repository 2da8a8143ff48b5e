using System;
using Microsoft.Extensions.Caching.Memory;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

/// <summary>
/// In-memory cache for instantiation of expressions created by this assembly format, which may be hard to compile
/// and/or may be complicated and repetitive.
/// </summary>
internal static class Cache
{
	static MemoryCache Constants { get; } = new(new MemoryCacheOptions());
	/// <summary>
	/// Every entry expires 15 seconds after it is set, whether or not it is read again, so built
	/// expressions get rebuilt after that.
	/// </summary>
	static MemoryCacheEntryOptions EntryOptions { get; } = new() {AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(15)};

	/// <summary>
	/// Attempts to get the value associated with the specified key from the in-memory cache.
	/// </summary>
	/// <typeparam name="TValue">The type of the value associated with the specified key.</typeparam>
	/// <param name="key">The key of the value to get.</param>
	/// <param name="value">When this method returns, contains the value associated with the specified key, if the key was found; otherwise, <see langword="null"/>.</param>
	public static bool TryGetValue<TValue>(object key, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out TValue? value) => Constants.TryGetValue(key, out value);

	/// <summary>
	/// Sets the specified key and value in the in-memory cache, with a 15 seconds expiration.
	/// </summary>
	public static void Set<TValue>(object key, TValue value) => Constants.Set(key, value, EntryOptions);
}

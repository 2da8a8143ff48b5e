namespace INPUT.Lib.Models;

/// <summary>
/// Immutable, framework‑agnostic strong type for file hashes.
/// </summary>
public readonly record struct FileHashes
{
	/// <summary>
	/// Gets the MD5 hash.
	/// </summary>
	public string Md5 { get; init; }

	/// <summary>
	/// Gets the SHA256 hash.
	/// </summary>
	public string Sha256 { get; init; }
}

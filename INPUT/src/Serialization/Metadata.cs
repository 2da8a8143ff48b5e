using System.Globalization;
using System.IO;
using System.IO.Compression;
using INPUT.Lib.Utilities;

namespace INPUT.Serialization;

/// <summary>
/// Handles metadata for an archive.
/// </summary>
internal static class Metadata
{
    /// <summary>
    /// If this version is used when serializing, it is not possible to determine the version as further metadata inside the archive must be read.
    /// </summary>
    private const int DefaultStartingVersion = 1;

    /// <summary>
    /// The key for retrieving the file version from the metadata dictionary.
    /// </summary>
    public const string VersionKey = "Version";

    /// <summary>
    /// The filename of the metadata "file" within the archive.
    /// </summary>
    private const string MetadataEntry = "metadata";

    /// <summary>
    /// Reads the metadata portion of an archive to retreive the version number.
    /// </summary>
    /// <param name="archive">Archive metadata is held within.</param>
    /// <param name="serializer">An instance of a serializer for deserializing the metadata.</param>
    /// <returns>The version or <see cref="DefaultStartingVersion"/> if the metadata cannot be read.</returns>
    public static async Task<int> GetVersionAsync(ZipArchive archive, ISerializer serializer)
    {
        // A missing, unparsable or null metadata dictionary, a missing key or a non-integer value
        // all fall through to the default version rather than throwing.
        Dictionary<string, string>? metadata = await GetMetadataAsync(archive, serializer).ConfigureAwait(false);
        if (metadata?.TryGetValue(VersionKey, out string? versionString) == true
            && int.TryParse(versionString, CultureInfo.InvariantCulture, out int version))
        {
            return version;
        }

        // Version 1 is ambiguous: it is returned both when the archive has no metadata entry and
        // when the metadata is unreadable, so callers cannot tell these apart from a genuine
        // version 1.
        return DefaultStartingVersion;
    }

    /// <summary>
    /// Reads the metadata dictionary from an archive.
    /// </summary>
    /// <param name="archive">Archive metadata is held within.</param>
    /// <param name="serializer">An instance of a serializer for deserializing the metadata.</param>
    /// <returns>The metadata, or a dictionary holding only the default version if the archive has no metadata entry.</returns>
    public static async Task<Dictionary<string, string>?> GetMetadataAsync(ZipArchive archive, ISerializer serializer)
    {
        // Archives written without a metadata entry are treated as the oldest format, so their
        // version comes back as the default.
        ZipArchiveEntry? metadataEntry = archive.GetEntry(MetadataEntry);
        if (metadataEntry is null)
        {
            return new() { { VersionKey, DefaultStartingVersion.ToString(CultureInfo.InvariantCulture) } };
        }

        using StreamReader reader = new(metadataEntry.Open());
        // The stream is read to the end before deserializing; the serializer receives the whole
        // text, and its result may be null.
        string data = await reader.ReadToEndAsync();
        return serializer.Deserialize<Dictionary<string, string>>(data);
    }

    /// <summary>
    /// Writes the <paramref name="metadata"/> dictionary into a metadata file within an archive.
    /// </summary>
    /// <param name="archive">The archive to write the metadata file to.</param>
    /// <param name="metadata">The metadata to write to the archive.</param>
    /// <param name="serializer">The serializer to serialize metadata as a string.</param>
    public static async Task SetMetadataAsync(ZipArchive archive, Dictionary<string, string> metadata, ISerializer serializer)
    {
        // CreateEntry adds a new entry every call, so calling this twice on one archive leaves two
        // entries with the same name.
        ZipArchiveEntry metadataEntry = archive.CreateEntry(MetadataEntry);

        using StreamWriter writer = new(metadataEntry.Open());
        // The writer is disposed at the end of the method, which flushes the text into the entry
        // and closes its stream.
        await writer.WriteAsync(serializer.Serialize(metadata)).ConfigureAwait(false);
    }
}

/*
 * Reads and writes one named entry of a zip archive through an ISerializer. FileEntry finds or
 * creates the entry by Name and reports a missing required entry into a LoadResult. It then hands
 * the work to the abstract Load and Save overloads for that entry. SimpleFileEntry<T> implements
 * them with strings. Save picks the value from the data with a selector, by default a cast to T,
 * and serializes it. Load reads the entry text and deserializes it as T.
 */
using System.IO;
using System.IO.Compression;

using INPUT.Lib.Utilities;
using INPUT.Projects;

using text = INPUT.Properties.Resources;

namespace INPUT.Services;

public abstract class FileEntry : IFileEntry
{
    protected FileEntry(string name, bool isRequired)
    {
        Name = name;
        IsRequired = isRequired;
    }

    public string Name { get; }

    public Task Save(ZipArchive archive, object data, ISerializer serializer)
    {
        // ZipArchive.CreateEntry does not check names, so saving twice to one archive adds two
        // entries with the same name.
        var entry = archive.CreateEntry(Name);
        return Save(entry, data, serializer);
    }

    /// <summary>
    /// A missing entry gives null; when the entry is required, an error is added to the result as well.
    /// </summary>
    public async Task<object?> Load(ZipArchive archive, ISerializer serializer, LoadResult result)
    {
        var entry = archive.GetEntry(Name);
        if (entry is null)
        {
            if (IsRequired)
            {
                result.AddMessage(new Message(string.Format(System.Globalization.CultureInfo.CurrentCulture, text.ProjectFile_MissingEntry, Name), MessageSeverity.Error));
            }

            return null;
        }

        // An optional entry that is missing returns null with no message. A present entry always
        // goes to the derived Load.
        return await Load(entry, serializer).ConfigureAwait(false);
    }

    protected abstract Task<object> Load(ZipArchiveEntry entry, ISerializer serializer);

    protected abstract Task Save(ZipArchiveEntry entry, object data, ISerializer serializer);

    public bool IsRequired { get; }
}

internal class SimpleFileEntry<T> : FileEntry where T : class

{
    private readonly Func<object, T> _GetValue;

    public SimpleFileEntry(string name, bool isRequired, Func<object, T> getValue = null)
        : base(name, isRequired)
    {
        // The default cast throws InvalidCastException when the data is not a T. A selector lets
        // the data be a larger object from which the T is taken.
        _GetValue = getValue == null
            ? (x => (T)x)
            : getValue;
    }

    protected override async Task<object> Load(ZipArchiveEntry entry, ISerializer serializer)
    {
        // Disposing the reader also closes the entry stream.
        using (var reader = new StreamReader(entry.Open()))
        {
            var json = await reader.ReadToEndAsync().ConfigureAwait(false);
            return serializer.Deserialize<T>(json);
        }
    }

    protected override async Task Save(ZipArchiveEntry entry, object data, ISerializer serializer)
    {
        // Disposing the writer flushes the text into the entry before the returned task completes.
        using (var writer = new StreamWriter(entry.Open()))
        {
            var json = serializer.Serialize(_GetValue(data));

            await writer.WriteAsync(json).ConfigureAwait(false);
        }
    }
}

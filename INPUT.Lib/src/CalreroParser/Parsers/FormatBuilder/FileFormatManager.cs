/*
 * Gathers file-format definitions from two sources, embedded assembly resources and encrypted user
 * files in the format-builder directory, and answers lookups by stream content or by format name.
 * Embedded formats are parsed once and cached. User files are read again each time AllFormats is
 * enumerated. FormatBuilders caches the merged, ordered list. A file watcher replaces that list
 * under the lock whenever a matching file changes, and the lookups take the same lock. If the
 * watcher cannot be created, the list loaded on first access is kept.
 */
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using INPUT.Common.Utilities;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;
using INPUT.Lib.Services;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

public partial class FileFormatManager : Disposable, IFileFormatCollection

{
    internal const string AceFormatExtension = @".aceformat";

    /// <summary>
    /// Both caches start null. resources is filled once; formatBuilders is filled on first read and
    /// replaced by the watcher handler.
    /// </summary>
    private IReadOnlyList<FormatBuilder>? resources;
    private IReadOnlyList<FormatBuilder>? formatBuilders;

    private bool Disposed { get; set; }

    private FileSystemWatcher? FileSystemWatcher { get; set; }

    private Func<FormatBuilder, AceFileFormat> AceFileFactory { get; }

    private ILogger<FileFormatManager>? Logger { get; }

    /// <summary>
    /// Embedded formats are deserialized on first access only; later reads return the same list.
    /// </summary>
    public IReadOnlyList<FormatBuilder> Resources => this.resources ?? (this.resources = ResourceFormats());

    /// <summary>
    /// Gets all formats, in order of <see cref="FormatIdentifier.Date"/> -> <see cref="FormatBuilder.FormatDate"/>.
    /// </summary>
    public IEnumerable<FormatBuilder> AllFormats => this.Resources
        .Concat(UserFormats(PathManager.FormatBuilderDirectoryPath))
        .OrderByDescending(x => x.FormatIdentifiers.FirstOrDefault()?.Date)
        .ThenByDescending(x => x.FormatDate);

    /// <summary>
    /// The first read snapshots AllFormats, which also reads every user file. Later reads return
    /// that snapshot until OnUserFormatsChanged assigns a new one.
    /// </summary>
    public IReadOnlyList<FormatBuilder> FormatBuilders
    {
        get => this.formatBuilders ??= [.. this.AllFormats];
        private set => this.formatBuilders = value;
    }

    // Used to lock operations that are not safe to execute in parallel.
    private System.Threading.Lock Lock { get; } = new();

    public FileFormatManager(Func<FormatBuilder, AceFileFormat> aceFileFactory,
        ILogger<FileFormatManager>? logger)
    {
        AceFileFactory = aceFileFactory;
        Logger = logger;

        // These exceptions are caught, for example the ArgumentException FileSystemWatcher throws
        // for a directory that does not exist. The manager then runs without live reload instead
        // of failing construction.
        try
        {
            this.FileSystemWatcher = new FileSystemWatcher(PathManager.FormatBuilderDirectoryPath)
            {
                EnableRaisingEvents = true,
                Filter = $"*{AceFormatExtension}",
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime,
                IncludeSubdirectories = false,
            };

            // Every kind of change, including a rename, triggers the same full reload.
            this.FileSystemWatcher.Created += OnUserFormatsChanged;
            this.FileSystemWatcher.Deleted += OnUserFormatsChanged;
            this.FileSystemWatcher.Renamed += OnUserFormatsChanged;
            this.FileSystemWatcher.Changed += OnUserFormatsChanged;
            this.FileSystemWatcher.Error += this.OnFileWatcherError;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
        {
            this.FileSystemWatcher?.Dispose();
            this.FileSystemWatcher = null;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The Disposed check makes sure the watcher is disposed only once, even if Dispose is
        // called repeatedly.
        if (disposing && !this.Disposed)
        {
            this.FileSystemWatcher?.Dispose();
            this.Disposed = true;
        }

        this.Disposed = true;
    }

    private void OnFileWatcherError(object sender, ErrorEventArgs e) => Logger?
        .LogError(exception: e.GetException(), message: nameof(FileFormatManager));

    private void OnUserFormatsChanged(object sender, FileSystemEventArgs e)
    {
        Logger?.LogInformation(@"Format change detected: {changeType} {name}", e.ChangeType, e.Name);
        // The lock is held while the whole list is rebuilt from disk, so GetFormat and
        // GetNamedFormat never run during a rebuild.
        using var scope = this.Lock.EnterScope();
        this.FormatBuilders = AllFormats.ToList();
    }

    public FormatBuilder? GetFormat(Stream stream)
    {
        using var __ = this.Lock.EnterScope();
        // The first match wins, so the AllFormats ordering (newest identifier date, then
        // FormatDate) decides between formats that both match. Every candidate receives the same
        // stream.
        return this.FormatBuilders.FirstOrDefault(x => x.IsFileMatch(stream));
    }

    public IEnumerable<IFormat> Formats => this.FormatBuilders.Select(AceFileFactory);

    public string Name => string.Empty;

    public IEnumerable<string> KnownExtensions => this
        .FormatBuilders.SelectMany(x => x.FormatIdentifiers).Select(x => x.ExpectedExtension)
        .OfType<string>().Where(x => x.Length > 0);

    /// <summary>
    /// This is an explicit interface implementation that always throws. Callers must resolve a
    /// concrete format through GetFormat or GetNamedFormat first.
    /// </summary>
    Task<CalreroParseResult> IFormat.Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        throw new NotSupportedException(
            "Not intended to be called - the specific format should be resolved and used for parsing.");
    }

    public FormatBuilder? GetNamedFormat(string formatName)
    {
        using var __ = this.Lock.EnterScope();
        // A builder matches if any of its identifiers carries the name, compared
        // case-insensitively. That name was assigned from the resource name or the file name when
        // the builder was loaded.
        return this.FormatBuilders.FirstOrDefault(x =>
            x.FormatIdentifiers.Any(y => string.Equals(y.FormatName, formatName, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// A null returned for a rejected or undeserializable resource is dropped by OfType.
    /// </summary>
    private IReadOnlyList<FormatBuilder> ResourceFormats() => [
        .. EmbeddedResources.Select(pair =>
        {
            var (name, text) = pair;
            var builder = JsonConvert.DeserializeObject<FormatBuilder>(text);

            if (builder is null)
            {
                return null;
            }

            // A single identifier without a ByteSequence rejects the whole builder.
            if (builder.FormatIdentifiers.Any(x => x.ByteSequence is null))
            {
                Logger?.LogError(message: "Not adding format builder {formatResource} because one of its byte sequences is null",
                    name);
                return null;
            }

            /* Set FormatName originating with these files. Wildcard elements are used in the format ace as elements of
             * the format build, but we use FormatName to distinguish similar signatures between formats. */
            builder.FormatIdentifiers.ForEach(x => x.FormatName = name);
            return builder;
        })
        .OfType<FormatBuilder>()
    ];

    public static IEnumerable<(string Name, string Content)> EmbeddedResources
    {
        get
        {
            // The regex captures the text between the fixed prefix and the extension. For example,
            // "INPUT.Lib.Resources.Formats.Foo.aceformat" yields the name "Foo".
            var pattern = ResourcePattern();
            var assembly = Assembly.GetExecutingAssembly();
            return assembly
                .GetManifestResourceNames()
                .Select(resource =>
                {
                    var matches = pattern.Match(resource);
                    // This pattern requires a successful match whose first capture group has a
                    // non-null value. Any other resource name falls through to default.
                    if (matches is { Success: true, Groups: [_, { Value: { } name }] })
                    {
                        using var stream = assembly.GetManifestResourceStream(resource);
                        if (stream is null)
                        {
                            return default;
                        }

                        using var reader = new StreamReader(stream);
                        var content = reader.ReadToEnd();

                        // Dev convenience: .json files don't encrypt.
                        if (content is not ['{', ..])
                        {
                            // Content is read in full and decrypted before being returned, so
                            // callers always receive JSON text.
                            content = EncryptHelper.Decrypt(content);
                        }
                        return (Name: name, Content: content);
                    }

                    // A default tuple has a null Name and Content, so the Where below filters it
                    // out.
                    return default;
                })
                .Where(x => x is { Name: not null, Content: not null });
        }
    }

    /// <summary>
    /// This returns an empty list when the directory is missing. Directory-level IO or access
    /// errors are logged, and whatever was collected before the error is returned.
    /// </summary>
    private IReadOnlyList<FormatBuilder> UserFormats(string formatPath)
    {
        var rVal = new List<FormatBuilder>();
        try
        {
            var info = new DirectoryInfo(formatPath);
            if (!info.Exists)
            {
                return rVal;
            }

            var extensionFilter = $@"*{AceFormatExtension}";
            foreach (var file in info.Search(extensionFilter, false))
            {
                // Each file gets its own try block, so a decrypt, JSON or null failure in one file
                // is logged and the remaining files are still loaded.
                try
                {
                    var formatBuilder =
                        JsonConvert.DeserializeObject<FormatBuilder>(
                            EncryptHelper.Decrypt(File.ReadAllText(file.FullName)));

                    /* Set FormatName originating with the aceformat files.
                     * Wildcard elements can be used in the format ace as elements of
                     * the format build, but we use FormatName to distinguish similar CodeSignatures between formats */
                    var formatName = Path.ChangeExtension(file.Name, null);
                    // The name is the file name without its extension. For example,
                    // "sample.aceformat" gives every identifier the FormatName "sample".
                    formatBuilder.FormatIdentifiers.ForEach(x => x.FormatName = formatName);
                    // Unlike embedded formats, a user format also needs at least one identifier.
                    // An empty list is rejected with the same log message.
                    if (formatBuilder.FormatIdentifiers.Any() &&
                        formatBuilder.FormatIdentifiers.All(x => x.ByteSequence is not null))
                    {
                        rVal.Add(formatBuilder);
                    }
                    else
                    {
                        Logger?.LogError(message: "Not adding format builder {formatFile} because one of its byte sequences is null",
                            file.FullName);
                    }
                }
                catch (Exception ex)
                {
                    Logger?.LogError(ex, message: "Error in file {formatFile}", file.FullName);
                }
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            Logger?.LogError(e, message: "Error accessing FormatBuilderDirectoryPath");
        }

        return rVal;
    }

    /// <summary>
    /// This is a source-generated regex, anchored at both ends so that only the full resource name
    /// can match.
    /// </summary>
    [GeneratedRegex(@"^INPUT\.Lib\.Resources\.Formats\.(.*?)\.aceformat$")]
    private static partial Regex ResourcePattern();
}

/*
 * Turns command-line arguments into import targets: existing files or directories, plus case and
 * evidence GUIDs. Parse considers only arguments that form absolute URIs. Three schemes are
 * resolved through TryGetInfo to a filesystem entry, and only unresolved URIs of one further
 * scheme have their query string read for GUIDs. Any absolute URI, even one that yields nothing,
 * sets PreferExistingProcess. PrintMembers supplies the record's text form.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Web;

namespace INPUT.CommandLine;

/// <summary>
/// Represents startup command line arguments for importing case and evidence information.
/// </summary>
public record StartupImports
{
    /// <summary>
    /// Files to import.
    /// </summary>
    public IReadOnlyList<FileSystemInfo> Files { get; init; } = [];

    /// <summary>
    /// Cases to import.
    /// </summary>
    public IReadOnlyList<Guid> Cases { get; init; } = [];

    /// <summary>
    /// Evidence to import.
    /// </summary>
    public IReadOnlyList<Guid> Evidence { get; init; } = [];

    /// <summary>
    /// Indicates if the existing process should be preferred over the current one for imports.
    /// </summary>
    public bool PreferExistingProcess { get; init; }

    /// <summary>
    /// Reads startup arguments for imports.
    /// </summary>
    /// <param name="arguments">Processes command line argument into <see cref="StartupImports"/>.</param>
    public static StartupImports Parse(IEnumerable<string> arguments)
    {
        var cases = new List<Guid>();
        var evidence = new List<Guid>();
        var files = new List<FileSystemInfo>();
        var isParallel = false;

        foreach (var argument in arguments)
        {
            // Relative paths and plain flags fail TryCreate with UriKind.Absolute and are skipped,
            // so they neither add imports nor set the flag.
            if (!Uri.TryCreate(argument, UriKind.Absolute, out var uri))
            {
                continue;
            }

            // This is set before any resolution, so an absolute URI that points at nothing still
            // makes the result prefer an existing process.
            isParallel = true;

            var uriScheme = uri.Scheme.ToUpperInvariant();
            var path = uriScheme is "FILE"
                ? uri.LocalPath
                : uriScheme is "NORDERIO" or "EMBEDDED"
                    ? uri.OriginalString
                    : null;

            if (TryGetInfo(path, out var info))
            {
                files.Add(info);
                continue;
            }

            // This is reached only when no filesystem entry matched, and every scheme but this one
            // is dropped here.
            if (uriScheme is not "AXONPORTAL")
            {
                continue;
            }

            var values = HttpUtility.ParseQueryString(uri.Query);

            // GetValues returns null when the key is absent, so the empty fallback runs the loop
            // zero times. Repeated keys such as ?case=a&case=b yield each value; non-GUID text is
            // skipped and duplicates are kept.
            foreach (var caseValue in (values.GetValues("case") ?? []))
            {
                if (Guid.TryParse(caseValue, out var caseId))
                {
                    cases.Add(caseId);
                }
            }

            foreach (var evidenceValue in (values.GetValues("evidence") ?? []))
            {
                if (Guid.TryParse(evidenceValue, out var evidenceId))
                {
                    evidence.Add(evidenceId);
                }
            }
        }

        return new()
        {
            PreferExistingProcess = isParallel,
            Files = files,
            Cases = cases,
            Evidence = evidence
        };
    }

    private static bool TryGetInfo(
        [NotNullWhen(true)] string? path,
        [NotNullWhen(true)] out FileSystemInfo? info)
    {
        info = default;

        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        // Directories are checked first, so a path naming an existing directory comes back as
        // DirectoryInfo and no file lookup is made.
        var directoryInfo = new DirectoryInfo(path);

        if (directoryInfo is { Exists: true })
        {
            info = directoryInfo;
            return true;
        }

        var fileInfo = new FileInfo(path);

        // A path matching neither leaves info null and returns false.
        if (fileInfo is not { Exists: true })
        {
            return false;
        }

        info = fileInfo;
        return true;
    }

    /// <inheritdoc />
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Each list is appended through its own ToString, so the output shows the collection type
        // rather than its items.
        builder.Append(nameof(Files));
        builder.Append(" = ");
        builder.Append(Files);
        builder.Append(", ");

        builder.Append(nameof(Cases));
        builder.Append(" = ");
        builder.Append(Cases);
        builder.Append(", ");

        builder.Append(nameof(Evidence));
        builder.Append(" = ");
        builder.Append(Evidence);
        builder.Append(", ");

        builder.Append(nameof(PreferExistingProcess));
        builder.Append(" = ");
        builder.Append(PreferExistingProcess);

        return true;
    }
}

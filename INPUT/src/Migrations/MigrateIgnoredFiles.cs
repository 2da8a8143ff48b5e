/*
 * Moves legacy file-ignore preferences (extension filters, empty-file flag, size threshold) from
 * an XML settings document into IgnoreFilesSettings, setting each value only when its key is read.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using INPUT.Properties;
using INPUT.ViewModels.FileList;

namespace INPUT.Migrations;

internal record MigrateIgnoredFiles : MigrateUserSettingsBase<IgnoreFilesSettings>
{
    public MigrateIgnoredFiles(IWriteableOptions<IgnoreFilesSettings> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, IgnoreFilesSettings options)
    {
        // The '|'-separated list is split, trimmed and stripped of catch-all patterns: the regex
        // matches zero or more asterisks then ".*", so "*.*" and ".*" are dropped while "*.tmp" is
        // kept; the result replaces Extensions entirely.
        if (document.TryGetValue("SelectedExtensions"  , out string? extensions))options.Extensions = [.. extensions.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => !Regex.IsMatch(x, @"^\**\.\*$", RegexOptions.IgnoreCase))];
        if (document.TryGetValue("IgnoreEmptyFiles"    , out bool ignoreEmptyFiles))options.EmptyFiles = ignoreEmptyFiles;
        if (document.TryGetValue("IgnoreSmallFilesSize", out int  ignoreSmallerSize))options.SmallerFiles = ignoreSmallerSize;
    }
}

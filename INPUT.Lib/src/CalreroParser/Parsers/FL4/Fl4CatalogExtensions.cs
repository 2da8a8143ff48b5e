/*
 * Finds catalog files, checks them for the SQLite header, and reads their rows through
 * CatalogContext to list the files named after each row's Uuid.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;

namespace INPUT.Lib.CalreroParser.Parsers.FL4;

internal static class Fl4CatalogExtensions
{
    public static IEnumerable<FileInfo> FindCatalogs(this DirectoryInfo directory)
    {
        return directory.Search($"*.cl?");
    }

    public static bool IsSqlite(this FileInfo file)
    {
        using var stream = file.OpenRead();
        return stream.MatchesPattern("SQLite format 3"u8);
    }
    public static IReadOnlyList<FileInfo> Related(this FileInfo file)
    {
        var directory = file.Directory;
        if (directory == null)
        {
            return Array.Empty<FileInfo>();
        }
        try
        {
            // Any exception while opening or querying the database yields an empty list, which
            // CatalogAggregate treats as not a catalog.
            using var context = new CatalogContext(file);
            // Each row matches every file whose name starts with its Uuid, so one row can add
            // several files.
            return context.Catalogs
                .AsEnumerable()
                .SelectMany(c => directory.Search($"{c.Uuid}*"))
                .ToList();
        }
        catch
        {
            return Array.Empty<FileInfo>();
        }
    }
}

/*
 * Groups Image Vault files on disk into recording sets and reports each set's paths as one
 * aggregate. Vault files (.fl3, .fl4, .vl3, .vl4) are grouped with same-named siblings and
 * CDCOPY.SL2. Catalog files (.cl3, .cl4) count only if they are SQLite databases whose rows name
 * other files. A directory is scanned for catalogs and handled the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;

namespace INPUT.Lib.CalreroParser.Parsers.FL4;

public partial class Fl4Aggregate : IAggregateFormat
{
    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Catalogs that fail the SQLite or related-file checks yield null, and OfType drops them
        // from the sequence.
        return directory.FindCatalogs()
            .Select(CatalogAggregate)
            .OfType<AggregatedFileInfo>();
    }

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        // This is checked before the catalog pattern; for example, CAM1.FL4 gathers every CAM1.*
        // file in its directory plus CDCOPY.SL2.
        if (IsFileVaultFile().IsMatch(file.Name))
        {
            var aggregate = new AggregatedFileInfo(file.FullName
                , AggregateMediaType.Fl4)
            {
                IsOpaqueFormat = true,
                AggregatedFilePaths = file.Directory!
                    .Search($"{Path.GetFileNameWithoutExtension(file.Name)}.*")
                    .Concat(file.Directory!.Search("CDCOPY.SL2"))
                    .Select(x => new RelatedPath(x.FullName)).ToList()
            };

            return aggregate;
        }

        if (IsCatalogFile().IsMatch(file.Name))
        {
            return CatalogAggregate(file);
        }

        return null;
    }

    private AggregatedFileInfo? CatalogAggregate(FileInfo file)
    {
        if (!file.IsSqlite())
        {
            return null;
        }
        var related = file.Related();
        // A catalog whose rows match no files on disk is not treated as an aggregate.
        if (related.Count == 0)
        {
            return null;
        }
        var aggregate = new AggregatedFileInfo(file.FullName
            , AggregateMediaType.Fl4)
        {
            IsOpaqueFormat = true,
            AggregatedFilePaths = related.Concat(file.Directory!
                    .Search($"{Path.GetFileNameWithoutExtension(file.Name)}*"))
                .Select(x => new RelatedPath(x.FullName)).ToList()
        };

        return aggregate;
    }

    [GeneratedRegex(@"\.[fv]l[34]$", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex IsFileVaultFile();
    [GeneratedRegex(@"\.cl[34]$", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex IsCatalogFile();
}

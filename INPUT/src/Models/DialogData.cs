using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using INPUT.Projects;

namespace INPUT.Models;

/// <summary>
/// Provides data that can be passed to a dialog.
/// </summary>
public record DialogData
{
    /// <summary>
    /// Display name shared by every project file extension.
    /// </summary>
    private const string NorderioInvestigateProject = "Norderio Investigate Project";

    private readonly string _title;
    private readonly IReadOnlyList<FilterData> _filters;
    private readonly bool _includeAll;
    private readonly string _initialDirectory;
    private readonly string _fileName;

    /// <summary>
    /// Case-insensitive lookup of display names by extension. Project extensions are stored without
    /// their dot, while the extra entries keep theirs, so those extra entries only match if their
    /// key has the same form as the dot-trimmed lookup key.
    /// </summary>
    private static Dictionary<string, string> FriendlyNames { get; } = ProjectViewModel
        .AllExtensions.Select(x => new KeyValuePair<string, string>(x.Trim('.'), NorderioInvestigateProject))
        .Concat([
            new(".evidence", "Norderio Evidence"),
            new(".lui", "Evidence PREVIEW"),
            new(".xdt", "PowerDEVSUITE Document")
            ])
        .ToDictionary(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Gets the dialog data for loading a project.
    /// </summary>
    public static DialogData LoadProject => new()
    {
        Filters = [new FilterData("", string.Join(',', ProjectViewModel.AllExtensions))]
    };

    /// <summary>
    /// Gets the dialog data for saving a project.
    /// </summary>
    public static DialogData SaveProject => new("");

    /// <summary>
    /// Gets the dialog data that only offers the all files filter.
    /// </summary>
    public static DialogData AllFiles => new()
    {
        IncludeAllFilesFilter = true
    };

    /// <summary>
    /// Gets the dialog data for ACE format files.
    /// </summary>
    public static DialogData AceFormatFiles => new()
    {
        Filters = [("", "")]
    };

    /// <summary>
    /// Gets the dialog data for image files.
    /// </summary>
    public static DialogData ImageFiles => new()
    {
        IncludeAllFilesFilter = true,
        Filters = [("", "")]
    };

    /// <summary>
    /// Gets the dialog data for PDF files.
    /// </summary>
    public static DialogData Pdf => new()
    {
        Filters = [("", "")]
    };

    /// <summary>
    /// Gets the dialog data for Excel files.
    /// </summary>
    public static DialogData Excel => new()
    {
        IncludeAllFilesFilter = true,
        Filters = [("", ""), ("", "")]
    };

    /// <summary>
    /// Gets the dialog data for Excel files without CSV.
    /// </summary>
    public static DialogData ExcelNoCsv => new()
    {
        IncludeAllFilesFilter = true,
        Filters = [("", "")]
    };

    /// <summary>
    /// Gets the dialog data for lightboard files.
    /// </summary>
    public static DialogData Lightboard => new()
    {
        Filters = [("", "")]
    };

    /// <summary>
    /// Gets the title of the dialog.
    /// </summary>
    public string Title
    {
        get => _title;
        init => _title = value;
    }

    /// <summary>
    /// Gets the filters of the dialog.
    /// </summary>
    public IReadOnlyList<FilterData> Filters
    {
        get => _filters;
        init => _filters = value;
    }

    /// <summary>
    /// Gets whether the all files filter is included.
    /// </summary>
    public bool IncludeAllFilesFilter
    {
        get => _includeAll;
        init => _includeAll = value;
    }

    /// <summary>
    /// Gets the initial directory of the dialog.
    /// </summary>
    public string InitialDirectory
    {
        get => _initialDirectory;
        init => _initialDirectory = value;
    }

    /// <summary>
    /// Gets the file name of the dialog.
    /// </summary>
    public string FileName
    {
        get => _fileName;
        init => _fileName = value;
    }

    /// <summary>
    /// Initializes a new <see cref="DialogData"/>
    /// </summary>
    /// <param name="fileExtensions">An array of file extensions to build the filters from. Do not include the '.' character.</param>
    public DialogData(params string[] fileExtensions)
    {
        // Passing no extensions, or null, leaves an empty filter list instead of null, so the
        // members that read Filters can enumerate it.
        Filters = fileExtensions is null || fileExtensions.Length == 0 ?
            [] :
            fileExtensions.Select(x =>
            {
                // The key is the extension without dots, so ".evidence" and "evidence" look up the
                // same entry; the original text, dots included, is still what goes into the
                // filter.
                var key = x.Trim('.');
                if (!FriendlyNames.TryGetValue(key, out var value))
                {
                    // Unknown extensions get a title-cased name in the current UI culture, so
                    // "report" gives "Report" as the description.
                    value = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(key);
                }
                return new FilterData(value, x);
            }).ToArray();
    }

    /// <summary>
    /// Gets a string representing all extensions in separate filters, separated by a space
    /// </summary>
    public string AllExtensions => string.Join(' ', Filters.Where(f => !string.IsNullOrEmpty(f.Extension) && !string.Equals("*.*", f.Extension, StringComparison.OrdinalIgnoreCase)).Select(f => f.Extension).ToArray());

    /// <summary>
    /// Gets a simple extension for the default extension in a collection of multiple filters
    /// </summary>
    public string DefaultExtension
    {
        get
        {
            FilterData? filter = null;
            IReadOnlyList<FilterData>? filters = Filters;
            if (filters is not null && filters.Count >= 1)
            {
                filter = filters[0];
            }
            var extensions = filter is null ? string.Empty : filter.Extension;
            if (string.IsNullOrEmpty(extensions))
            {
                // With no filters, or a first filter with no extension, the result is empty rather
                // than an exception from First().
                return string.Empty;
            }
            // Only the first filter counts, and within it only the first entry before a ';'. For
            // example, "*.xlsx;*.xls" gives "*.xlsx"; empty entries are skipped, so ";*.csv" gives
            // "*.csv".
            return extensions.Split(';', StringSplitOptions.RemoveEmptyEntries).First();
        }
    }

    /// <summary>
    /// Appends another extension for an already defined <see cref="DialogData"/>
    /// </summary>
    /// <param name="description">A friendly description for the extension.</param>
    /// <param name="extension">The extension in the form of *.blah.</param>
    /// <returns>A copy of the current <see cref="DialogData"/> instance.</returns>
    public DialogData WithExtension(string description, string extension)
    {
        var filters = Filters;
        var ay = 0;
        // One slot more than the current filters; the existing entries are copied in order and the
        // new one goes last.
        var extensions = new FilterData[1 + filters.Count];
        foreach (var filter in filters)
        {
            extensions[ay++] = filter;
        }
        extensions[ay] = (description, extension);
        // The record copy keeps the title, folder, file name and all-files flag; only Filters is
        // replaced, so the original instance and its list stay unchanged.
        return this with { Filters = extensions };
    }
}

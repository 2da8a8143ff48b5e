/*
 * Names a report template with an optional file. Blank, built by the private constructor, has an
 * empty name and no file.
 */
using CommunityToolkit.Diagnostics;
using System.IO;

namespace INPUT.ViewModels.NarrativeReport;

public record ReportTemplate
{
    public static ReportTemplate Blank { get; } = new();

    public string Name { get; init; }

    public FileInfo? File { get; init; }

    public ReportTemplate(string name, FileInfo? file)
    {
        Guard.IsNotNullOrWhiteSpace(name);

        Name = name;
        File = file;
    }

    /// <summary>
    /// Takes the file's name, extension included, as the template name.
    /// </summary>
    public ReportTemplate(FileInfo file) : this(file.Name, file) { }

    private ReportTemplate()
    {
        Name = string.Empty;
    }
}

/*
 * Holds the settings in the workflow section: remembered folders, default output names and recent
 * workflows. It also picks a save directory from those settings and strips unwanted characters
 * from the default output file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace INPUT.Services.Workflows;

public class WorkflowOptions
{
    public const string SectionKey = "Workflows";

    public string? LastSelectedDirectory { get; set; }
    public string? LastSubclipFolder { get; set; }
    public string? LastMarkerFolder { get; set; }
    public string? DefaultOutputDirectory { get; set; }
    public string? DefaultOutputFileName { get; set; }
    public string? DefaultEvidenceDirectory { get; set; }
    public IReadOnlyList<RecentWorkflow>? RecentWorkflows { get; set; }

    /// <summary>
    /// Matches any of the characters : &lt; &gt; " / \ | ? *.
    /// </summary>
    private Regex Pattern { get; } = new(":|<|>|\"|/|\\\\|\\||\\?|\\*", RegexOptions.Compiled);

    public string BestSaveDirectory()
    {
        // Returns the first non-empty candidate, checked in this order: last selected folder,
        // default output folder, then the Desktop.
        return SaveDirectories().First(x => !String.IsNullOrEmpty(x));
    }

    public string DeTokenDefaultOutputFileName()
    {
        if(string.IsNullOrWhiteSpace(DefaultOutputFileName))
        {
            return string.Empty;
        }

        // Each matched character is removed, so "a:b?.mp4" becomes "ab.mp4".
        var deTokenizedFileName = Pattern.Replace(DefaultOutputFileName, string.Empty);

        return deTokenizedFileName;
    }

    public IEnumerable<string> SaveDirectories()
    {
        // OfType<string> drops the null candidates that the unset settings yield.
        return InternalGetDirectories(this).OfType<string>();

        static IEnumerable<string> InternalGetDirectories(WorkflowOptions options)
        {
            yield return options.LastSelectedDirectory!;
            yield return options.DefaultOutputDirectory!;
            yield return Environment.GetFolderPath(Environment.SpecialFolder.Desktop) ?? string.Empty;
        }
    }
}

public record struct RecentWorkflow(Guid Id, DateTime Executed);

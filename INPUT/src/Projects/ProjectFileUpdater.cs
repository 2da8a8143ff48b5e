using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Projects;

/// <summary>
/// Helps update project files to the current version.
/// </summary>
public static class ProjectFileUpdater
{
    /// <summary>
    /// Updates (if needed) the json data from a previous project version to the current version.
    /// </summary>
    /// <param name="data">Old version project data to be updated  to the current project version.</param>
    /// <param name="projectVersion">The version of the project that will be updated to the current version.</param>
    /// <returns>Project file data that is of the current version.</returns>
    public static string UpgradePreviousVersionToCurrentVersion(string data, int projectVersion)
    {
        // Null, empty or whitespace-only data is returned unchanged, so a null input comes back as
        // null here.
        if (string.IsNullOrWhiteSpace(data))
        {
            return data;
        }

        (string OldString, string NewString)[] oldNewStrings = [];
        // Only versions 3 to 5 get name rewrites; any other version leaves the array empty and the
        // data passes through unchanged.
        switch (projectVersion)
        {
            case 3:
            case 4:
            case 5:
                oldNewStrings = [.. GetVersion5QualifiedNameStrings()];
                break;
        }

        // Update the data
        return ReplaceOldNamesWithNew(oldNewStrings, data);
    }

    /// <summary>
    /// Replaces the specified oldString with the specified newString from the json data.
    /// </summary>
    /// <param name="data">Data to have a string replaced.</param>
    /// <param name="oldString">Old string format.</param>
    /// <param name="newString">New string format to replace the old.</param>
    /// <returns>The updated data.</returns>
    public static string UpdateJson(string data, string oldString, string newString)
    {
        // Unlike the upgrade method, null or empty data yields an empty string, never null.
        return string.IsNullOrEmpty(data) ? string.Empty : data.Replace(oldString, newString, StringComparison.Ordinal);
    }

    /// <summary>
    /// Gets the value/name pairs need to perform the neccessary file updates.
    /// </summary>
    /// <returns>An enumerable of value/name pairs representing the old/new string values.</returns>
    private static IEnumerable<(string OldString, string NewString)> GetVersion5QualifiedNameStrings()
    {
        // Each old string ends with a comma so only a type name followed by its assembly part in a
        // qualified name is matched, e.g. "Frame," becomes the current full name plus ", " plus
        // the assembly name.
        yield return ("BitmapGenerationData,", GetTypeAndAssemblyName(typeof(Lib.Models.BitmapGenerationData)));
        yield return ("Frame,", GetTypeAndAssemblyName(typeof(Frame)));
        yield return ("VideoFileInfo,", GetTypeAndAssemblyName(typeof(Lib.Models.VideoFileInfo)));
        yield return ("FfmpegMetadata,", GetTypeAndAssemblyName(typeof(Lib.Models.FfmpegMetadata)));
        yield return ("Format,", GetTypeAndAssemblyName(typeof(Lib.Models.Format)));
        yield return ("TagCollection,", GetTypeAndAssemblyName(typeof(Lib.Models.TagCollection)));
        yield return ("Stream,", GetTypeAndAssemblyName(typeof(Lib.Models.Stream)));
        // Replacements run in this order over the same text. An old string only matches where it
        // is not preceded by a letter, digit or underscore, so "Metadata," does not match inside
        // "FfmpegMetadata," or "IndexMetadata,", nor "Frame," inside "MarkInFrame,", whether
        // those names are rewritten yet or not.
        yield return ("Metadata,", GetTypeAndAssemblyName(typeof(Lib.NodeData.Metadata)));
        yield return ("IndexMetadata,", GetTypeAndAssemblyName(typeof(Lib.Models.IndexMetadata)));
        // This old name maps onto the IndexMetadata type. If the assembly cannot be found, the
        // assembly part is blank.
        yield return ("SeedImage,", typeof(Lib.Models.IndexMetadata).FullName + ", " + Assembly.GetAssembly(typeof(Lib.Models.IndexMetadata))?.GetName().Name);
        yield return ("Subclip,", GetTypeAndAssemblyName(typeof(Lib.Models.Subclip)));
        yield return ("MarkedSection,", GetTypeAndAssemblyName(typeof(Lib.Models.MarkedSection)));
        yield return ("MarkInFrame,", GetTypeAndAssemblyName(typeof(Lib.Models.MarkInFrame)));
    }

    /// <summary>
    /// Gets the string for a type and its assembly from the specified type.
    /// </summary>
    /// <param name="type">Type to have the full name and assembly name generated from.</param>
    /// <returns>A string representation of a type with its assembly name.</returns>
    private static string GetTypeAndAssemblyName(Type type) => type.FullName + ", " + type.Assembly.GetName().Name;

    /// <summary>
    /// Replaces the specified enumerable of value/name pairs on the specified data.
    /// </summary>
    /// <param name="toReplace">Enumerable of value/name pairs.</param>
    /// <param name="data">Data to have the value/name pairs replaced on.</param>
    /// <returns>The updated data.</returns>
    private static string ReplaceOldNamesWithNew(IEnumerable<(string OldString, string NewString)> toReplace, string data)
    {
        foreach ((string oldString, string newString) in toReplace)
        {
            // Replacement is case-sensitive, and applies to every occurrence in the text that is
            // not preceded by a word character, not only to type-name fields.
            data = Regex.Replace(data, @"(?<!\w)" + Regex.Escape(oldString), _ => newString);
        }

        return data;
    }
}

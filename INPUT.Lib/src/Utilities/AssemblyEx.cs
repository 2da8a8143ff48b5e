/*
 * Reads assembly-level attributes from a given assembly, or else the entry assembly, and returns
 * their values. The version lookup without an argument throws when the attribute is missing; the
 * other methods return null instead.
 */
using System;
using System.Reflection;
using INPUT.Lib.ComponentModel;

namespace INPUT.Lib.Utilities;

public static class AssemblyEx
{
    /// <summary>
    /// Considers only attributes declared directly on the assembly and takes the first match.
    /// Yields null when GetEntryAssembly returns null or no attribute of T is present.
    /// </summary>
    private static T? Get<T>(Assembly? assembly = null)
        where T : Attribute =>
        (assembly ?? Assembly.GetEntryAssembly())?
            .GetCustomAttributes(typeof(T), inherit: false) is
        [T attribute, ..]
            ? attribute
            : null;

    public static string? GetAssemblyTitle() =>
        Get<AssemblyTitleAttribute>()?.Title;

    public static string? GetAssemblyProduct(Assembly assembly) =>
        Get<AssemblyProductAttribute>(assembly)?.Product;

    public static string GetAssemblyVersion() =>
        Get<AssemblyFileVersionAttribute>()?.Version ??
        throw new InvalidOperationException("Entry assembly does not have an AssemblyFileVersionAttribute.");

    public static string? GetAssemblyVersion(Assembly assembly) =>
        Get<AssemblyFileVersionAttribute>(assembly)?.Version;

    public static DateTimeOffset? GetAssemblyReleaseDate() =>
        Get<ReleaseDateAttribute>()?.ReleaseDate;

    public static string? GetAssemblyCopyright() =>
        Get<AssemblyCopyrightAttribute>()?.Copyright;
}

/*
 * Formats a version as major.minor.build, or an empty string when null.
 */
using System;

namespace INPUT.Services;

public static class ApplicationUpdateExtensions
{
    public static string ToDisplayString(this Version version) => version?.ToString(3) ?? "";
}

/*
 * Reads a named manifest resource from the given assembly as text, returning null when no resource
 * has that name.
 */
using System.IO;
using System.Reflection;

namespace INPUT.Lib.Utilities;

internal static class ResourceHelper
{
    internal static string? GetEmbeddedResource(string resourceName, Assembly assembly)
    {
        string? result = null;

        using (var stream = assembly.GetManifestResourceStream(resourceName))
        {
            if (stream == null)
                return null;
            using (var reader = new StreamReader(stream))
            {
                result = reader.ReadToEnd();
            }
        }

        return result;
    }
}

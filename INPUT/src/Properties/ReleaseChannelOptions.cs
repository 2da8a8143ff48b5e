/*
 * Holds release channel details and builds a display string from the assembly version and release
 * type.
 */
using Microsoft.Extensions.Configuration;

namespace INPUT.Properties;

/// <remarks>
/// https://devblogs.microsoft.com/dotnet/transform-app-settings-to-strongly-typed-objects-with-configuration/
/// </remarks>
public class ReleaseChannelOptions
{
  private const string ReleaseTypeValue = "Release";

  public Uri? ProductVersion { get; set; }

  public string? ReleaseType { get; set; }

  public string? ReleaseNumber { get; set; }

  public string? MaxVersion { get; set; }

  public string? AppName { get; set; }

  public string? AssemblyVersion { get; set; }

  public string? CopyrightNotice { get; set; }

  public string Display
  {
    get
    {
      string? version = AssemblyVersion;

      if (Version.TryParse(version, out var ver))
      {
        version = ver.ToString(3);
      }

      // Trim drops the dangling space when the release info is empty, giving e.g. "1.2.3".
      return $"{version} {GetReleaseInfo()}".Trim();
    }
  }

  private string GetReleaseInfo()
  {
    if (string.IsNullOrEmpty(ReleaseType))
    {
      return string.Empty;
    }

    // The final release type shows no suffix. Other types give "(Beta 2)" with a number or
    // "(Beta)" without one.
    if (string.Equals(ReleaseTypeValue, ReleaseType, StringComparison.OrdinalIgnoreCase))
    {
      return string.Empty;
    }

    if (string.IsNullOrWhiteSpace(ReleaseType) is false)
    {
      string? number = ReleaseNumber;

      if (string.IsNullOrEmpty(number) is false)
      {
        return $"({ReleaseType} {number})";
      }

      return $"({ReleaseType})";
    }

    return string.Empty;
  }
}

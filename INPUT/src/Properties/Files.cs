using System.Resources;
using System.Runtime.CompilerServices;

namespace INPUT.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public static class Files
{
  /// <summary>
  /// The calling property name is the resource key, so each property must be named after its
  /// resource.
  /// </summary>
  private static string Get([CallerMemberName] string? name = null)
  {
    // A missing resource yields an empty string rather than null.
    return ResourceManager.GetString(name!) ?? string.Empty;
  }

  public static string LoginSuccessPage
  {
    get => Get();
  }

  /// <summary>
  ///  Looks up a localized resource of type System.String.
  /// </summary>
  public static string LoadVideo
  {
    get => Get();
  }

  /// <summary>
  ///  Looks up a localized resource of type System.String.
  /// </summary>
  public static string DefineLights
  {
    get => Get();
  }

  /// <summary>
  ///  Looks up a localized resource of type System.String.
  /// </summary>
  public static string ConfirmLights
  {
    get => Get();
  }

  /// <summary>
  ///  Looks up a localized resource of type System.String.
  /// </summary>
  public static string ExportReport
  {
    get => Get();
  }

  /// <summary>
  /// Reads the same Resources base name used for localized strings, not a separate Files resource.
  /// </summary>
  public static ResourceManager ResourceManager { get; } = new("INPUT.Properties.Resources", typeof(Files).Assembly);
}

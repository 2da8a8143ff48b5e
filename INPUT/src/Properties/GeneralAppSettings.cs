/*
 * Holds general application settings. The theme serializes to JSON as its enum name rather than a
 * number.
 */
using System.Text.Json.Serialization;

namespace INPUT.Properties;

public class GeneralAppSettings
{
  public const string SectionKey = "General";

  [JsonConverter(typeof(JsonStringEnumConverter))]
  public INPUT.Lib.Settings.AppTheme AppTheme { get; set; }

  public string? LanguageCode { get; set; }

  public string? DefaultMarkerColor { get; set; }

  public string? DefaultSubclipColor { get; set; }

  public string? DefaultCameraColor { get; set; }

  /// <summary>
  /// Defaults to 5, and counting frames from zero defaults to true, when these settings are unset.
  /// </summary>
  public int ProjectBackupInterval { get; set; } = 5;

  public bool CountFramesFromZero { get; set; } = true;

  /// <summary>
  /// How many frames the lightboard considers per step.
  /// </summary>
  public int ArcMapFramesToConsider { get; set; }
}

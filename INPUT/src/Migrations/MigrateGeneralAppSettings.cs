/*
 * Copies general app preferences from a legacy XML settings document onto the GeneralAppSettings
 * options instance: language code, theme and the default marker, subclip and camera colors. Each
 * property is assigned only when its key is read from the document, and the theme only when it
 * also parses.
 */
using System.Xml.Linq;
using INPUT.Lib.Settings;
using INPUT.Properties;

namespace INPUT.Migrations;

internal record MigrateGeneralAppSettings : MigrateUserSettingsBase<GeneralAppSettings>
{
    public MigrateGeneralAppSettings(IWriteableOptions<GeneralAppSettings> Options) : base(Options)
    {
    }

    protected override void Migrate(XDocument document, GeneralAppSettings options)
    {
        if(document.TryGetValue("LanguageCode",     out string? language        ))options.LanguageCode          = language;
        // The "Theme" suffix is stripped ordinally before a case-insensitive enum parse, so
        // "DarkTheme" becomes "Dark"; a value that still fails to parse leaves AppTheme as it was.
        if(document.TryGetValue("AppTheme",         out string? theme           ))if(Enum.TryParse(theme.Replace("Theme", string.Empty, StringComparison.Ordinal), true, out AppTheme appTheme))options.AppTheme              = appTheme;
        // The legacy key MarkerColor feeds the DefaultMarkerColor property.
        if(document.TryGetValue("MarkerColor",              out string? markerColor     ))options.DefaultMarkerColor    = markerColor;
        if(document.TryGetValue("SubclipColor",     out string? subclipColor    ))options.DefaultSubclipColor   = subclipColor;
        if(document.TryGetValue("CameraColor",      out string? cameraColor     ))options.DefaultCameraColor    = cameraColor;
    }
}

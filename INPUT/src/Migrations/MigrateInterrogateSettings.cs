/*
 * Copies marker auto-naming, playback resume and audio volume from the previous XML user settings
 * into the interrogate settings, each under its own old key.
 */
using System.Xml.Linq;

using INPUT.Properties;
using INPUT.Views.Interrogate;

namespace INPUT.Migrations;

internal record MigrateInterrogateSettings(IWriteableOptions<InterrogateSettings> Options) :
    MigrateUserSettingsBase<InterrogateSettings>(Options)
{
    protected override void Migrate(XDocument document, InterrogateSettings options)
    {
        // Each assignment runs only when a value is found, so absent keys keep the current
        // setting.
        if (document.TryGetValue("InterrogateView.AutoNameMarkers", out bool autoNameMarkers))
        {
            options.AutoNameMarkers = autoNameMarkers;
        }

        if (document.TryGetValue("InterrogatePlayerContext.ResumePlayback", out bool resume))
        {
            options.ResumePlayback = resume;
        }

        if (document.TryGetValue("InterrogatePlayerContext.Volume", out double volume))
        {
            options.AudioVolume = volume;
        }
    }
}

/*
 * Settings read from the "Interrogate" section. Volume starts at 1, and both flags start false.
 */
namespace INPUT.Views.Interrogate;

public class InterrogateSettings
{
    public const string SectionKey = "Interrogate";

    public double AudioVolume
    {
        get;
        set;
    } = 1d;

    public bool ResumePlayback
    {
        get;
        set;
    }

    public bool AutoNameMarkers
    {
        get;
        set;
    }
}

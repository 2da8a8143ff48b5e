/*
 * A telemetry implementation whose TrackEvent accepts any event and properties and discards them.
 */
namespace INPUT.Lib.Telemetry;

internal class BaseTelemetry : ITelemetry
{
    public void TrackEvent(string eventName, IDictionary<string, string>? properties = null,
        string? description = null)
    {
    }
}

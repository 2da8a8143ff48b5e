/*
 * Contract for recording a named event with optional string properties and description.
 */
namespace INPUT.Lib.Telemetry;

public interface ITelemetry
{
    void TrackEvent(string eventName, IDictionary<string, string>? properties = null, string? description = null);
}

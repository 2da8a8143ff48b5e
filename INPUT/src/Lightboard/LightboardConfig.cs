/*
 * Immutable record holding one time interval value as a double.
 */
namespace INPUT.Lightboard;

public record LightboardConfig(double TimeInterval);

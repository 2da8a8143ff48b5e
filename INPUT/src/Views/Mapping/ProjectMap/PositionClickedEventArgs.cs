/*
 * Carries the position of a click as one double value.
 */
namespace INPUT.Views.Mapping.ProjectMap;

public record PositionClickedEventArgs(double Position);

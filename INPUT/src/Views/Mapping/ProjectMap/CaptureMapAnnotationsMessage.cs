/*
 * Defines a deferrable message whose only payload is a file path.
 */
using INPUT.Lib.Messages;

namespace INPUT.Views.Mapping.ProjectMap;

public record CaptureMapAnnotationsMessage(string FilePath) : DeferrableMessage;

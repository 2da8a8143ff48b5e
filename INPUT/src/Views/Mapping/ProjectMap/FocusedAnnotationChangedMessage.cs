/*
 * Message record carrying a single annotation view model as its payload.
 */
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;

namespace INPUT.Views.Mapping.ProjectMap;

public record FocusedAnnotationChangedMessage(MapAnnotationViewModel Annotation);

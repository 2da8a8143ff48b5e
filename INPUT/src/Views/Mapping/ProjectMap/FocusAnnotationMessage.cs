/*
 * Message record pairing a map annotation view model with a Focus flag.
 */
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;

namespace INPUT.Views.Mapping.ProjectMap;

public record FocusAnnotationMessage(MapAnnotationViewModel Annotation, bool Focus);

/*
 * An annotation whose width and height can both be set.
 */
namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public interface ISizedAnnotation
{
	double Width { get; set; }

	double Height { get; set; }
}

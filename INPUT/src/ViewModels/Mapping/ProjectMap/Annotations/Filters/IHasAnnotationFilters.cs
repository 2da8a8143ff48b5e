/*
 * Exposes an observable list of annotation filters that views can bind to.
 */
using System.Collections.ObjectModel;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;

public interface IHasAnnotationFilters
{
	ObservableCollection<AnnotationFilterViewModel> Filters { get; }
}

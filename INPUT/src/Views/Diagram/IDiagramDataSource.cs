/*
 * Supplies a diagram's nodes as an untyped object and raises property change notifications.
 */
using INPUT.ViewModels.Nodes;
using System.ComponentModel;

namespace INPUT.Views.Diagram;

internal interface IDiagramDataSource: INotifyPropertyChanged
{
    public object Nodes {get; }
}

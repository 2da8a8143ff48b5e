/*
 * Assembly-internal record that pairs an input node with a WPF drop Point.
 */
using System.Windows;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Mapping.ProjectMap;

internal record FileDroppedOnMapMessage(BaseInputNode InputNode, Point DropPosition);

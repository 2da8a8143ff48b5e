/*
 * Drawing tools for the project map. The first six share their names and values with the
 * presenter's enum, and Text and Polygon follow at 6 and 7.
 */
using CommunityToolkit.Mvvm.Input;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.Views.Tabs;
using System.Windows;
using System.Windows.Media;

namespace INPUT.Views.Mapping.ProjectMap;

public enum AddDrawingMode
{
    None,
    Pen,
    Ellipse,
    Rectangle,
    Arrow,
    Erase,
    Text,
	Polygon,
}

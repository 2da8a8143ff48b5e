/*
 * Wraps a Telerik diagram control in an interface. The interface joins the library's
 * container-generation, graph, serialization and manipulation contracts with WPF input. It also
 * exposes size, margin, the active tool, selection state, delete and deselect operations,
 * selection and item-change events, and image export. Callers can then work against this interface
 * instead of the concrete control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Controls.TelerikExtensions;
using Telerik.Windows.Diagrams.Core;

public interface IRadDiagram : ISupportContainerGenerator<RadDiagramItem>, IGraph, ISerializable,
    ISupportManipulation, IInputElement
{
    double Width { get; set; }
    Thickness Margin { get; set; }
    MouseTool ActiveTool { get; set; }
    IEnumerable<object> SelectedItems { get; }
    object SelectedItem { get; set; }
    bool IsMouseCaptured { get; set; }

    event SelectionChangedEventHandler SelectionChanged;
    event EventHandler<DiagramItemsChangedEventArgs> ItemsChanged;

    void Delete();
    void DeselectAll();

    /// <summary>
    /// The optional parameters default to null, to default structs and to 96 dpi; C# binds these
    /// defaults at the call site from this declaration, so calls through the interface use these
    /// values even if an implementing class declares different ones.
    /// </summary>
    void ExportToImage(Stream stream,
        BitmapEncoder encoder = null,
        Rect? enclosingBounds = null,
        Size returnImageSize = default(Size),
        Brush backgroundBrush = null,
        Thickness margin = default(Thickness),
        double dpi = 96.0);
}

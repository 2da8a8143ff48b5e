/*
 * Exposes a RadDiagram through the IRadDiagram interface by implementing interface members
 * explicitly, each as a direct pass-through to the inherited diagram property, event or method.
 * Because the implementations are explicit, they are reached only through an IRadDiagram
 * reference, while ordinary calls on the class go straight to RadDiagram.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;

namespace INPUT.Controls.TelerikExtensions;

public class NorderioRadDiagram : RadDiagram, IRadDiagram
{
    #region From IRadDiagram Interface

    System.Collections.Generic.IEnumerable<object> IRadDiagram.SelectedItems => this.SelectedItems;

    object IRadDiagram.SelectedItem
    {
        get => this.SelectedItem;
        set => this.SelectedItem = value;
    }

    System.Windows.Thickness IRadDiagram.Margin
    {
        get => this.Margin;
        set => this.Margin = value;
    }

    double IRadDiagram.Width
    {
        get => this.Width;
        set => this.Width = value;
    }

    Telerik.Windows.Diagrams.Core.MouseTool IRadDiagram.ActiveTool
    {
        get => this.ActiveTool;
        set => this.ActiveTool = value;
    }

    /// <summary>
    /// Handlers are attached to the inherited event itself, so removing through the interface
    /// detaches the same delegate that was added.
    /// </summary>
    event System.Windows.Controls.SelectionChangedEventHandler IRadDiagram.SelectionChanged
    {
        add => base.SelectionChanged += value;
        remove => base.SelectionChanged -= value;
    }

    event System.EventHandler<DiagramItemsChangedEventArgs> IRadDiagram.ItemsChanged
    {
        add => base.ItemsChanged += value;
        remove => base.ItemsChanged -= value;
    }

    void IRadDiagram.DeselectAll() => this.DeselectAll();

    void IRadDiagram.ExportToImage(
        System.IO.Stream stream,
        System.Windows.Media.Imaging.BitmapEncoder encoder,
        System.Windows.Rect? enclosingBounds,
        System.Windows.Size returnImageSize,
        System.Windows.Media.Brush backgroundBrush,
        System.Windows.Thickness margin,
        double dpi) =>
        this.ExportToImage(stream, encoder, enclosingBounds, returnImageSize, backgroundBrush, margin, dpi);

    /// <summary>
    /// Also satisfies IInputElement.IsMouseCaptured explicitly by reading the base value.
    /// </summary>
    bool System.Windows.IInputElement.IsMouseCaptured => base.IsMouseCaptured;

    #endregion
}

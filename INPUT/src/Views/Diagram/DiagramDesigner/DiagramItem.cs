using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views.Diagram.DiagramDesigner;

/// <summary>
/// The container a node view sits in on the designer canvas.
/// </summary>
public class DiagramItem : ContentControl, ISelectable
{
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(DiagramItem), new PropertyMetadata(false));

    public static readonly DependencyProperty IsDragConnectionOverProperty =
        DependencyProperty.Register(nameof(IsDragConnectionOver), typeof(bool), typeof(DiagramItem), new PropertyMetadata(false));

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    /// <summary>
    /// True while a link being dragged hovers over this item.
    /// </summary>
    public bool IsDragConnectionOver
    {
        get => (bool)GetValue(IsDragConnectionOverProperty);
        set => SetValue(IsDragConnectionOverProperty, value);
    }

    public string Description { get; set; } = string.Empty;

    /// <summary>
    /// Lets the node view change how far it moves.
    /// </summary>
    public void UpdateMove(ref double deltaX, ref double deltaY)
    {
        if (Content is IDiagramItem item)
        {
            item.OnMove(ref deltaX, ref deltaY);
        }
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        base.OnPreviewMouseDown(e);

        if (VisualTreeHelper.GetParent(this) is not DesignerCanvas designer)
        {
            return;
        }

        // Shift or Control toggles this item; a plain click selects it alone unless it is already
        // part of the selection.
        if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != ModifierKeys.None)
        {
            if (IsSelected)
            {
                designer.SelectionService.RemoveFromSelection(this);
            }
            else
            {
                designer.SelectionService.AddToSelection(this);
            }
        }
        else if (!IsSelected)
        {
            designer.SelectionService.SelectItem(this);
        }

        Focus();
    }
}

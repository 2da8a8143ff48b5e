using System.Collections.Generic;
using System.Linq;

namespace INPUT.Views.Diagram.DiagramDesigner;

/// <summary>
/// Keeps the selected items of a designer canvas and their IsSelected flags in step.
/// </summary>
public class SelectionService
{
    public List<ISelectable> CurrentSelection { get; } = [];

    public void SelectItem(ISelectable item)
    {
        // Every other item is deselected before this one is added.
        ClearSelection();
        AddToSelection(item);
    }

    public void AddToSelection(ISelectable item)
    {
        item.IsSelected = true;
        // The flag is set even for an item already in the list, and the item is never listed
        // twice.
        if (!CurrentSelection.Contains(item))
        {
            CurrentSelection.Add(item);
        }
    }

    public void RemoveFromSelection(ISelectable item)
    {
        item.IsSelected = false;
        CurrentSelection.Remove(item);
    }

    public void ClearSelection()
    {
        // Loops over a copy, so a change to CurrentSelection during the loop does not break it.
        foreach (ISelectable item in CurrentSelection.ToList())
        {
            item.IsSelected = false;
        }

        CurrentSelection.Clear();
    }
}

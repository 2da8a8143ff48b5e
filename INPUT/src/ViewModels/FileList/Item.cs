/*
 * Immutable record that pairs an input node with a selection flag; Name reads through to the node,
 * so it shows the node's current name.
 */
using System;

namespace INPUT.ViewModels.FileList;

public record Item
{
    private readonly Nodes.BaseInputNode _node;
    private readonly bool _isSelected;

    public Item(Nodes.BaseInputNode node, bool isSelected)
    {
        Nodes.BaseInputNode baseInputNode = node;

        // A null node is rejected here, so Node and Name never dereference null.
        if (baseInputNode is null)
        {
            throw new ArgumentNullException(bvb.pvx(44296));
        }

        _node = baseInputNode;
        _isSelected = isSelected;
    }

    public Nodes.BaseInputNode Node
    {
        get
        {
            return _node;
        }
    }

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
    }

    public string Name
    {
        get
        {
            return Node.Name;
        }
    }
}

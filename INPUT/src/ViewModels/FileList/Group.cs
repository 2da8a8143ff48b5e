/*
 * Tree node of the file list: a Group is an Item that also holds an ordered list of child items,
 * and those children may be groups too. GetDecedents walks that tree lazily, and Deconstruct
 * returns the three constructor values so a group can be used in positional patterns.
 */
using System.Collections.Generic;

namespace INPUT.ViewModels.FileList;

public record Group : Item
{
    private readonly IReadOnlyList<Item> _children;

    public Group(ViewModels.Nodes.BaseInputNode Node, IReadOnlyList<Item> Children, bool IsSelected) : base(Node, IsSelected)
    {
        _children = Children;
    }

    public IReadOnlyList<Item> Children
    {
        get
        {
            return _children;
        }

        init
        {
            _children = value;
        }
    }

    /// <summary>
    /// Yields items in pre-order, so each child comes before its own descendants. For children [A,
    /// G] where G holds [B], passing includeSelf true yields this, A, G, B.
    /// </summary>
    public IEnumerable<Item> GetDecedents(bool includeSelf)
    {
        if (includeSelf)
        {
            yield return this;
        }

        foreach (Item child in Children)
        {
            yield return child;

            Group? childGroup = child as Group;

            if (childGroup is not null)
            {
                // Recursing with false stops the child group from being yielded a second time,
                // because it was already returned just above.
                IEnumerator<Item> enumerator2 = childGroup.GetDecedents(false).GetEnumerator();

                try
                {
                    while (true)
                    {
                        if (!enumerator2.MoveNext())
                        {
                            break;
                        }

                        Item child2 = enumerator2.Current;
                        yield return child2;
                    }
                }
                finally
                {
                    if (enumerator2 != null)
                    {
                        enumerator2.Dispose();
                    }
                }
            }
        }
    }

    public void Deconstruct(out ViewModels.Nodes.BaseInputNode Node, out IReadOnlyList<Item> Children, out bool IsSelected)
    {
        Node = base.Node;
        Children = this.Children;
        IsSelected = base.IsSelected;
    }
}

/*
 * Selection state for diagram items, extended for grouping with an id, a parent id and a group
 * flag.
 */
using System;

namespace INPUT.Views.Diagram.DiagramDesigner
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }

    interface IGroupable : ISelectable
    {
        Guid ID { get; }

        Guid ParentID {get; set;}

        bool IsGroup { get;set;}
    }
}

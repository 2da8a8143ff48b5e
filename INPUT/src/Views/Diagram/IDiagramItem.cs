using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram.DiagramDesigner;
using System.Windows.Media;

namespace INPUT.Views.Diagram
{
    /// <summary>
    /// Data item that is part of a diagram, such as nodes and links
    /// </summary>
    public interface IDiagramItem : IHaveStartingPosition
    {
        /// <summary>
        /// Source and Sink are null for diagram items that are not links.
        /// </summary>
        Connector? Source { get; }

        Connector? Sink { get; }
        
        /// <summary>
        /// Null for items that are not nodes.
        /// </summary>
        INode? Node { get; }
        
        /// <summary>
        /// The deltas are passed by ref, so an item can change how far it moves.
        /// </summary>
        void OnMove(ref double deltaX, ref double deltaY);
    }

    /// <summary>
    /// A null result leaves that axis with no starting alignment.
    /// </summary>
    public interface IHaveStartingPosition
    {
        AlignmentX? GetStartingHorizontalAlignment();

        AlignmentY? GetStartingVerticalAlignment();
    }
}

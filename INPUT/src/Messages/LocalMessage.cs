/*
 * Declares small payload types for hot keys, input nodes, the interrogated file and invalid output
 * choices, each holding only the values its constructor takes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;
using IInputNode = INPUT.ViewModels.Nodes.IInputNode;

namespace INPUT.Messages;

public record HotKeyClickedMessage( Key Key, ModifierKeys Modifiers );

public class InputRemovedMessage
{
    public IInputNode Node { get; }
    /// <summary>
    /// A null node throws ArgumentNullException, so Node is never null.
    /// </summary>
    public InputRemovedMessage( IInputNode node ) { ArgumentNullException.ThrowIfNull( node ); Node = node; }
}

public record InterrogatedFileChangedMessage( VideoFileInfo CurrentFile, BaseInputNode CurrentFileNode );

/// <summary>
/// Has no members; only its type carries meaning.
/// </summary>
public class InterrogatedFileRemovedMessage
{
}

public record InvalidInputNodeForOutput( string NodeDescription );

public record InvalidOutputNodeMessage( string NodeDescription );

internal record UnselectNodesMessage
{
    public IReadOnlyList<IInputNode> Nodes { get; }
    /// <summary>
    /// With params, callers may list nodes singly or pass none, giving an empty list.
    /// </summary>
    public UnselectNodesMessage( params IInputNode[] nodes ) { Nodes = nodes; }
}

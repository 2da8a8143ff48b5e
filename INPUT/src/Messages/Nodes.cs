using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Lib.Messages;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;

namespace INPUT.Messages;

public record NodeConnectionValidationRequest(object Source, object Sink, string Name);

public record NodeExpandedMessage(INode Node, bool IsExpanded);

public record NodeSettingsUpdated(INode Node, IReadOnlyList<ChangedProperty> ChangedProperties)
{
    public NodeSettingsUpdated(INode Node) : this(Node, Array.Empty<ChangedProperty>()) { }

    public readonly struct Channel : IEquatable<Channel>
    {
        public INode Node { get; init; }

        /// <summary>
        /// Compares Node by reference, so two channels match only for the same node instance, even
        /// if INode overrides equality; a null Node equals only another null.
        /// </summary>
        public bool Equals(Channel other) => (object)Node == other.Node;

        public override int GetHashCode()
        {
            // A null Node hashes to 0, consistent with null-equals-null in Equals.
            if (Node is not { } node)
                return 0;
            else
                return node.GetHashCode();
        }
    }
}

/// <summary>
/// Asks the file list to export the given nodes, or its selection when none are given; the sender
/// waits until the export ends.
/// </summary>
public record ExportSelectedItemsMessage(IReadOnlyList<IInputNode>? Nodes = null) : DeferrableMessage;

/// <summary>
/// Asks the file list to export the given nodes, or its selection when none are given, as image
/// sequences; the sender waits until the export ends.
/// </summary>
public record ExportImageSequenceMessage(IReadOnlyList<IInputNode>? Nodes = null) : DeferrableMessage;

/// <summary>
/// Sent when the file list filter changes; null when nothing is filtered.
/// </summary>
public class SearchFilterChangedMessage(SearchFilter? searchFilter) : ValueChangedMessage<SearchFilter?>(searchFilter)
{
    public SearchFilter? SearchFilter => Value;
}

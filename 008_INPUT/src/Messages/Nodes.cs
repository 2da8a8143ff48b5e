using System;
using System.Collections.Generic;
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

/*
 * Defines a deferrable message record that carries a read-only memory of path strings.
 */
using System;
using INPUT.Lib.Messages;

namespace INPUT.ViewModels.Tabs;

public record WorkflowPathsDroppedMessage(ReadOnlyMemory<string> Paths) : DeferrableMessage;

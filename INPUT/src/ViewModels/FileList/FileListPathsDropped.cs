/*
 * Bundles a file group, an integer index and a read-only memory of path strings into one
 * value-equal record.
 */
using System;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public record FileListPathsDropped(FileGroupInputNode Group, int Index, ReadOnlyMemory<string> Paths);

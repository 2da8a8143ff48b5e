/*
 * Extension methods that query and modify the node tree behind an IFileList: top-level file groups
 * hold file nodes, which hold streams, PDF attachments or generated children. Most lookups flatten
 * that tree through GetAllInputNodes and its GetChildNodes helper and then filter the result. The
 * Locate and GetAllDescendants methods instead walk the tree through the private Children helper,
 * using an explicit stack. The mutating members (AddStagedFiles, CreateNewFileGroup, ReportsGroup)
 * change FileGroups or a group's Children in place, and NextGroupName supplies default group
 * names.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Norderio;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Common.Utilities;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Interfaces;

public static class FileListMixins {
    public static IEnumerable<string> GetFileGroups(this IFileList fileList) {
        ArgumentNullException.ThrowIfNull(fileList);

        return fileList.FileGroups.Select(x => x.Name);
    }

    public static IEnumerable<IInputNode> GetAllInputNodes(this IFileList fileList) {
        ArgumentNullException.ThrowIfNull(fileList);

        // When FileGroups is null the result is an empty sequence rather than an exception.
        return fileList.FileGroups?.SelectMany(group => group.GetAllInputNodes())
               ?? Array.Empty<IInputNode>();
    }

    public static IInputNode? GetNodeById(this IFileList fileList, Guid nodeId) {
        // SingleOrDefault throws if two flattened nodes share the id, so this relies on ids being
        // unique across the list.
        return fileList.GetAllInputNodes().SingleOrDefault(x => x.Id == nodeId);
    }

    public static FileGroupInputNode? GetFileGroupInputNodeForNodeId(this IFileList fileList, Guid nodeId) {
        // Matches only direct children of a group, not deeper descendants, and returns the first
        // such group.
        return fileList
            .GetAllInputNodes()
            .OfType<FileGroupInputNode>()
            .FirstOrDefault(x => x.Children.Any(c => c.Id == nodeId));
    }

    /// <summary>
    /// Deferred iterator that walks upward: each popped node triggers a fresh scan of every node,
    /// so cost grows with depth times list size. An ancestor reached through more than one chain is
    /// yielded once per chain.
    /// </summary>
    public static IEnumerable<IInputNode> GetAllParents(this IFileList fileList, BaseInputNode node) {
        var stack = new Stack<BaseInputNode>();
        stack.Push(node);

        while (stack.Any()) {
            var current = stack.Pop();
            var candidates = fileList
                .GetAllInputNodes()
                .OfType<BaseInputNode>()
                .Where(x => !ReferenceEquals(x, current));

            foreach (var candidate in candidates) {
                if (GetChildNodes(candidate).Contains(current)) {
                    yield return candidate;
                    stack.Push(candidate);
                }
            }
        }
    }

    /// <summary>
    /// Yields, in order: a group's whole subtree, the node itself, then its immediate children.
    /// Only one level below a non-group node is covered; for example, a stream's generated children
    /// are not reached from its file.
    /// </summary>
    internal static IEnumerable<IInputNode> GetChildNodes(BaseInputNode node) {
        if (node is FileGroupInputNode group) {
            foreach (var child in group.GetAllInputNodes()) {
                yield return child;
            }
        }

        yield return node;

        // The first matching arm wins, so a PdfFileInputNode yields its attachments here; null
        // collections fall to the empty default.
        IEnumerable<IInputNode> children = node switch {
            PdfFileInputNode { Attachments: { } attachments } => attachments,
            FileInputNode { Streams: { } streams } => streams.OrderBy(s => s.SortableName),
            StreamInputNode { GeneratedChildren: { } generated } => generated,
            _ => Array.Empty<IInputNode>()
        };

        foreach (var child in children) {
            yield return child;
        }
    }

    public static IEnumerable<IInputNode> GetAllInputNodes(this FileGroupInputNode group) {
        ArgumentNullException.ThrowIfNull(group);

        yield return group;

        foreach (var child in group.Children) {
            foreach (var node in GetChildNodes(child)) {
                yield return node;
            }
        }
    }

    public static void AddStagedFiles(this IFileList fileList, IEnumerable<FileInfo> files, IServiceProvider serviceProvider, string groupName, DateTime? timeStamp) {
        Guard.IsNotNull(fileList);

        // Rebuilding each FileInfo from FullName gives a fresh instance per path; ToList runs
        // every construction before any group is touched, so a failure leaves the list unchanged.
        var list = files
            .Where(x => x.Exists)
            .Select(x => x.FullName)
            .Select(x => new FileInfo(x))
            .Select(
                x => {
                    // A PDF check takes precedence over a spreadsheet check, and anything else
                    // becomes a plain FileInputNode.
                    var uType = x.IsPdfFile()
                        ? typeof(PdfFileInputNode)
                        : x.IsSpreadsheet()
                            ? typeof(SpreadsheetFileInputNode)
                            : typeof(FileInputNode);

                    // ActivatorUtilities fills constructor parameters from the service provider
                    // and passes the full path as the extra argument; the created object must be a
                    // FileInputNode or subclass.
                    if (ActivatorUtilities.CreateInstance(serviceProvider, uType, x.FullName) is not FileInputNode result) {
                        throw new ArgumentNullException($"Unable to create instance of {uType.FullName} for {x.FullName}", $"Unable to create instance of {uType.FullName} for {x.FullName}");
                    }
                    return result;
                })
            .ToList();
        // Group names are compared exactly (ordinal, case-sensitive), so a name differing only in
        // case creates a new group.
        var currentGroup = fileList.FileGroups.FirstOrDefault(x => groupName == x.Name);
        if (currentGroup is null) {
            currentGroup = fileList.CreateNewFileGroup(groupName);
        }
        list.ForEach(x => {
            // The same timestamp, possibly null, is applied to every added file.
            x.FileDateTime = timeStamp;
            currentGroup.Children.Add(x);
        });
    }

    public static FileGroupInputNode CreateNewFileGroup(this IFileList fileList, string? fileGroupName = null) {
        ArgumentNullException.ThrowIfNull(fileList);

        // Null, empty or whitespace names get the next free default name; no check is made against
        // existing names otherwise.
        if (string.IsNullOrWhiteSpace(fileGroupName)) {
            fileGroupName = fileList.NextGroupName();
        }
        var fileGroupInputNode = new FileGroupInputNode(fileGroupName);
        fileList.FileGroups.Add(fileGroupInputNode);

        return fileGroupInputNode;
    }

    public static FileGroupInputNode ReportsGroup(this IFileList fileList, ILocalizer localizer) {
        Guard.IsNotNull(fileList);
        Guard.IsNotNull(localizer);

        // Get-or-create: the reports group is identified purely by its localized name, so it is
        // found again only under the same culture.
        var groupName =  localizer.GetString(LocalizationKey.FileList_Reports_Text);
        var node = fileList.FileGroups.FirstOrDefault(x => groupName == x.Name);
        if(node is null) {
            node = CreateNewFileGroup(fileList, groupName);
        }
        return node;
    }

    /// <summary>
    /// Picks the lowest free suffix: with default text "X" and groups "X 1" and "X 3", the result
    /// is "X 2". The range is lazy, so it stops at the first gap.
    /// </summary>
    public static string NextGroupName(this IFileList fileList, ILocalizer localizer = null) {
        var names = new HashSet<string>(fileList.FileGroups.Select(x => x.Name));
        // Falls back to the service locator when no localizer is passed.
        localizer ??= Locator.GetRequiredService<ILocalizer>();
        var defaultGroup = localizer[LocalizationKey.FileList_Settings_Folder_Text];
        return Enumerable.Range(1, int.MaxValue)
                                .Select(i => $"{defaultGroup} {i}")
                                .FirstOrDefault(x => !names.Contains(x))
               ?? defaultGroup;
    }

    public static void RegenerateLocationPaths(this IFileList fileList, IMessenger messenger, bool sendProjectUpdated = true) {
        ArgumentNullException.ThrowIfNull(fileList);

        // The only effect is the notification; with sendProjectUpdated false the call does
        // nothing.
        if (sendProjectUpdated) {
            messenger.Send(new ProjectItemChangedMessage());
        }
    }

    public static FileInputNode? GetFileInputNodeFromSubclip(this IFileList fileList, ISubclipNode subclipNode) {
        Guard.IsNotNull(fileList);

        return fileList
            .GetAllInputNodes()
            .GetFileInputNodeFromSubclip(subclipNode);
    }

    public static FileInputNode? GetFileInputNodeFromSubclip(this IEnumerable<IInputNode> nodes, ISubclipNode subclipNode) {
        Guard.IsNotNull(subclipNode);

        // A subclip node without a subclip yields null rather than throwing.
        if (subclipNode?.Subclip is not { } subclip) {
            return null;
        }
        var sourceInputNodeId = subclip.SourceInputNodeId;
        var node = nodes.FirstOrDefault(x => x.Id == sourceInputNodeId);
        // A stream source resolves to its owning file; any other node type gives null.
        return node switch {
            StreamInputNode streamInputNode => streamInputNode.FileNode,
            FileInputNode fileInputNode => fileInputNode,
            _ => null
        };
    }

    public static FileInputNode? GetFileInputNodeFromMarkerInputNode(this IFileList fileList, MarkerInputNode markerNode) {
        var nodes = fileList.GetAllInputNodes();
        return nodes.GetFileInputNodeFromMarkerInputNode(markerNode);
    }

    public static FileInputNode? GetFileInputNodeFromMarkerInputNode(this IEnumerable<IInputNode> nodes, MarkerInputNode markerNode) {
        // Materialized once because the list is searched up to twice.
        var fileNodes = nodes.OfType<FileInputNode>().ToList();
        // Try to find a match by SourceId 
        var fileInputNode = fileNodes
                                 .FirstOrDefault(x => {
                                     var id = x.Id;
                                     return id == markerNode.SourceId;
                                 });
        if (fileInputNode is not null) {
            return fileInputNode;
        }
        // Fallback to match by FilePath if SourceId fails
        return fileNodes
               .FirstOrDefault(x => x.FilePath is { } path && path == markerNode.SourceFile.OriginalFilePath);
    }

    public static StreamInputNode? GetStreamInputNodeFromMarkerInputNode(this IFileList fileList, MarkerInputNode markerNode) {
        var fileInputNode = GetFileInputNodeFromMarkerInputNode(fileList, markerNode);
        if (fileInputNode is null) {
            return null;
        }
        // Picks the stream whose index equals the marker's frame stream index; null when the file
        // has no such stream.
        return fileInputNode
            .Streams
            .FirstOrDefault(x => x.Stream.Index == markerNode.SourceFrame.StreamIndex);
    }

    /// <summary>
    /// The default overload matches by object identity, not by value equality.
    /// </summary>
    public static IReadOnlyCollection<IInputNode> Locate(this IFileList fileList, IInputNode node)
        => Locate(fileList, node, ReferenceEqualityComparer.Instance);

    public static IReadOnlyCollection<IInputNode> Locate(this IFileList fileList, IInputNode node, IEqualityComparer<IInputNode> comparer)
        => Locate(fileList, x => comparer.Equals(x, node));

    /// <summary>
    /// Returns the root-to-match path of the first node satisfying the predicate, searched
    /// depth-first group by group, or an empty list if none matches. The stack is always empty
    /// again when one group's walk finishes.
    /// </summary>
    public static IReadOnlyList<IInputNode> Locate(this IFileList fileList, Predicate<IInputNode> predicate) {
        // parent lookup built as we traverse
        var parentMap = new Dictionary<IInputNode, IInputNode>(ReferenceEqualityComparer.Instance);

        // stack seeded with top-level groups
        var stack = new Stack<IInputNode>();
        foreach (var group in fileList.FileGroups) {
            stack.Push(group);

            while (stack.Count > 0) {
                var current = stack.Pop();

                if (predicate.Invoke(current)) {
                    // Reconstruct path for this match
                    return ReconstructPath(group, current, parentMap);
                }

                // Push children so the traversal continues
                foreach (var child in current.Children()) {
                    // Parents are recorded as children are pushed; a node reachable twice keeps
                    // the last parent written.
                    parentMap[child] = current;
                    stack.Push(child);
                }
            }
        }

        return Array.Empty<IInputNode>();
    }

    /// <summary>
    /// Pre-order depth-first walk including the groups themselves: a group G with children A
    /// (holding A1) and B yields G, A, A1, B. The visited set skips nodes already yielded, so
    /// shared nodes or cycles are yielded once.
    /// </summary>
    public static IEnumerable<IInputNode> GetAllDescendants(this IEnumerable<FileGroupInputNode> groups) {
        // Track visited nodes to handle duplicates / cycles
        var visited = new HashSet<INode>();

        // Seed stack with groups (reverse so DFS is in original order)
        var stack = new Stack<IInputNode>(groups.Reverse());

        while (stack.TryPop(out var current)) {
            if (!visited.Add(current)) {
                // Already processed
                continue;
            }

            yield return current;

            // Push children (reverse for consistent traversal order)
            foreach (var child in current.Children().Reverse()) {
                stack.Push(child);
            }
        }
    }

    /// <summary>
    /// Same walk as the group overload, but seeded with the node's children so the node itself is
    /// not yielded unless a cycle leads back to it.
    /// </summary>
    public static IEnumerable<IInputNode> GetAllDescendants(this IInputNode node) {
        // Track visited nodes to ensure unique results
        var visited = new HashSet<INode>();

        // Stack seed: push children so DFS goes in logical order
        var stack = new Stack<IInputNode>(node.Children().Reverse());

        while (stack.TryPop(out var current)) {
            if (!visited.Add(current)) {
                continue; // Skip if already processed
            }

            yield return current;

            // Push children (reverse for pre-order traversal)
            foreach (var child in current.Children().Reverse()) {
                stack.Push(child);
            }
        }
    }

    /// <summary>
    /// Stream collections are ordered by SortableName, other collections drop items that are not
    /// IInputNode, and nodes without IHaveChildNodes or with null Children give an empty sequence.
    /// </summary>
    static IEnumerable<IInputNode> Children(this IInputNode node) {
        if (node is not IHaveChildNodes parent) {
            return [];
        }
        IEnumerable<IInputNode> results;
        var children = parent.Children;
        // Covariance lets a typed stream list match here even when Children is declared with a
        // wider element type.
        if (children is IEnumerable<StreamInputNode> streams) {
            results = streams.OrderBy(s => s.SortableName);
        }
        else if (children is not null) {
            results = children.OfType<IInputNode>();
        }
        else {
            results = [];
        }

        return results;
    }

    public static IEnumerable<IInputNode> GetAllDescendants(this IFileList fileList) {
        return GetAllDescendants(fileList.FileGroups);
    }

    /// <summary>
    /// Follows the parent map upward from the target; pushing onto a stack then listing it puts the
    /// root first, e.g. [group, file, stream]. If the chain breaks before reaching the root, the
    /// result is empty.
    /// </summary>
    static IReadOnlyList<IInputNode> ReconstructPath(FileGroupInputNode root, IInputNode target, IDictionary<IInputNode, IInputNode> parents) {
        var path = new Stack<IInputNode>();
        var current = target;

        while (true) {
            path.Push(current);
            if (ReferenceEquals(current, root)) {
                break;
            }
            if (!parents.TryGetValue(current, out var parent)) {
                return [];
            }
            current = parent;
        }

        return path.ToList();
    }

    /// <summary>
    /// The media file a node reads from: a file is its own, a stream or marker reads its file's, a node made
    /// from another node reads its source's. Null when there is none.
    /// </summary>
    public static FileInputNode? ResolveFileNode(this IFileList fileList, IInputNode? node) {
        // A marker is resolved before the IHaveSourceNode arm; a stream with a null FileNode falls
        // through to the later arms.
        return node switch {
            FileInputNode file => file,
            StreamInputNode { FileNode: { } streamFile } => streamFile,
            MarkerInputNode marker => fileList.GetFileInputNodeFromMarkerInputNode(marker),
            IHaveSourceNode { SourceId: var sourceId } when sourceId != Guid.Empty && fileList.GetNodeById(sourceId) is { } source && !ReferenceEquals(source, node)
                => fileList.ResolveFileNode(source),
            _ => null
        };
    }

    /// <summary>
    /// The markers the file list holds on frames of one stream of the given file.
    /// </summary>
    public static IEnumerable<MarkerInputNode> GetMarkersForFile(this IFileList fileList, VideoFileInfo fileInfo, int streamIndex) {
        // Markers with no source frame are excluded because a null stream index never equals an
        // int. A marker matches when it holds the same file info instance or a path equal to it
        // ignoring case.
        return fileList
            .GetAllInputNodes()
            .OfType<MarkerInputNode>()
            .Where(x => x.SourceFrame?.StreamIndex == streamIndex
                        && (ReferenceEquals(x.SourceFile, fileInfo)
                            || string.Equals(x.SourceFile?.OriginalFilePath, fileInfo.OriginalFilePath, StringComparison.OrdinalIgnoreCase)));
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using CommunityToolkit.Diagnostics;
using INPUT.Controls.FileList;
using INPUT.ViewModels.Nodes;

namespace INPUT.Utilities;

/// <summary>
/// Drag-drop helpers for reading typed payloads from a WPF
/// <see cref="IDataObject"/>. Formats that cannot be read
/// (<see cref="COMException"/>) are skipped.
/// </summary>
public static class DragDropMixins
{
    /// <summary>
    /// Discover a typed value on a WPF drop payload. Every available
    /// format is probed; enumerable payloads are flattened.
    /// </summary>
    public static T? GetData<T>(this IDataObject dataObject)
        where T : class
    {
        // Throws when the data object is null, so callers never get a silent null result here.
        Guard.IsNotNull(dataObject);

        // Adding the type's full name probes a payload stored under that name even when it is not
        // listed; Union keeps each format only once. The first match in format order wins.
        return dataObject
            .GetFormats(true)
            .Union(new[] { typeof(T).FullName })
            .Select(format =>
            {
                // A format that cannot be read is treated as no data, so one bad format does not
                // stop the others from being tried.
                try
                {
                    return dataObject.GetData(format!, true);
                }
                catch (COMException)
                {
                    return null;
                }
            })
            .SelectMany(x => x is System.Collections.IEnumerable ie && x is not T
                                ? ie.OfType<object>()
                                : new[] { x! })
            .OfType<T>()
            .FirstOrDefault();
    }

    /// <summary>
    /// Pull the dragged input nodes off the data object. Prefers an
    /// explicitly published <see cref="FileListDraggedData.Nodes"/>
    /// list, falling back to the
    /// <c>IReadOnlyList&lt;IInputNode&gt;</c> and
    /// <c>IEnumerable&lt;IInputNode&gt;</c> payloads. Narrative
    /// report nodes are filtered out.
    /// </summary>
    public static IReadOnlyList<IInputNode> GetFileNodes(this IDataObject dataObject)
    {
        Guard.IsNotNull(dataObject);

        var nodes = new List<IInputNode>();

        // The sources are tried in order and the first one that is not null is used, even if it is
        // empty. Nothing found gives an empty list.
        var nodesCollection =
            dataObject.GetData<FileListDraggedData>()?.Nodes
            ?? dataObject.GetData<IReadOnlyList<IInputNode>>()
            ?? dataObject.GetData<IEnumerable<IInputNode>>()
            ?? [];

        // Narrative report nodes are dropped even when they are part of the dragged selection.
        nodes.AddRange(nodesCollection
                        .Where(n => n is not NarrativeReportNode));

        return nodes;
    }
}

/*
 * Extension helpers for a graph of editing nodes: walking inputs and outputs, linking nodes both
 * ways, and turning a node's upstream graph into per-path execution graphs. GetNodePaths builds
 * the ancestor graph and calls SetUsableNodes, which splits multi-video files and file groups into
 * separate nodes. ProcessNode then cuts that graph into one graph per path, and GetExecutionGraphs
 * maps each node to its data through a cache shared by all paths. Other helpers compute media
 * durations, stream names and preview image paths, and check leading byte patterns in a buffer.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Filters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services;
using Stream = INPUT.Lib.Models.Stream;
using System.IO;

namespace INPUT.ViewModels.Nodes;

public static partial class NodeMixins
{
  /// <summary>
  /// Matches three exact bytes, then only the low four bits of the fourth byte. The caller must
  /// keep start + 3 inside the buffer, or indexing throws IndexOutOfRangeException.
  /// </summary>
  private static bool FindPattern(byte[] buffer, long start, byte byte1, byte byte2, byte byte3, byte leastSignificantNibble)
  {
    return buffer[start] == byte1 && buffer[start + 1] == byte2 && buffer[start + 2] == byte3 && (buffer[start + 3] & 0x0F) == leastSignificantNibble;
  }

  /// <summary>
  /// Checks the three leading bytes one at a time and returns as soon as one differs. The fourth
  /// byte may be any one of three accepted values. Indexes up to start + 3 without a bounds check.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static bool FindH264SPS(byte[] buffer, long start, byte byte1, byte byte2, byte byte3)
  {
    if (buffer[start] != byte1)
    {
      return false;
    }

    if (buffer[1 + start] != byte2)
    {
      return false;
    }

    if (buffer[2 + start] != byte3)
    {
      return false;
    }

    if (buffer[3 + start] == 39 || buffer[3 + start] == 71)
    {
      return true;
    }

    return buffer[3 + start] == 103;
  }

  /// <summary>
  /// Same shape as the check above, with fixed values: three exact bytes, then a fourth byte that
  /// must be one of two values. start + 3 must lie inside the buffer.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool FindMJPEGPattern(byte[] buffer, long start)
  {
    if (buffer[start] != byte.MaxValue)
    {
      return false;
    }

    if (buffer[1 + start] != 216)
    {
      return false;
    }

    if (buffer[2 + start] != 255)
    {
      return false;
    }

    if (buffer[3 + start] == 219)
    {
      return true;
    }

    return buffer[3 + start] == 224;
  }

  /// <summary>
  /// A node that does not implement IHaveInputNodes, or has null Inputs, yields an empty sequence
  /// rather than null.
  /// </summary>
  public static IEnumerable<INode> GetPreviousNodes(this INode node)
  {
    return (node as IHaveInputNodes)?.Inputs ?? Enumerable.Empty<INode>();
  }

  /// <summary>
  /// Breadth-first walk over inputs. The delegate only decides whether a node's inputs are
  /// expanded; the node itself is still yielded. There is no visited set, so a node reached by two
  /// paths is yielded once per path.
  /// </summary>
  public static IEnumerable<INode> GetAllAncestorNodes(this INode node, Func<INode, bool>? continueProcessingPathDelegate = null)
  {
    ArgumentNullException.ThrowIfNull(node);
    List<INode> pending = new List<INode>();

    // A null delegate makes the comparison null != false, which is true, so every path is
    // followed.
    if (continueProcessingPathDelegate?.Invoke(node) != false)
    {
      foreach (INode previousNode in node.GetPreviousNodes())
      {
        pending.Add(previousNode);
      }
    }

    while (pending.Count > 0)
    {
      // The first queued item is taken and removed, so nodes come out in queue order, nearest
      // ancestors first.
      INode ancestor = pending.First();
      pending.Remove(ancestor);
      yield return ancestor;

      if (continueProcessingPathDelegate?.Invoke(ancestor) != false)
      {
        foreach (INode previousNode in ancestor.GetPreviousNodes())
        {
          pending.Add(previousNode);
        }
      }
    }
  }

  /// <summary>
  /// Depth-first copy of everything upstream of node, with the edges pointing from input to
  /// consumer. Graph.Add returning true means the node was newly added, so each node is expanded
  /// only once.
  /// </summary>
  public static Graph<INode> GetAncestorGraph(this INode node)
  {
    Graph<INode> graph = new Graph<INode>
    {
      node
    };
    Stack<INode> stack = new Stack<INode>();
    stack.Push(node);

    while (stack.Count > 0)
    {
      INode item = stack.Pop();

      foreach (INode previousNode in item.GetPreviousNodes())
      {
        // File inputs whose metadata failed to load are left out, together with their edges and
        // anything above them.
        if (previousNode is not BaseFileInputNode { MetadataLoadStatus: MetadataLoadStatus.Fail, })
        {
          if (graph.Add(previousNode))
          {
            stack.Push(previousNode);
          }

          // Connect runs even when the node was already present, so a node shared by two branches
          // gets an edge to each consumer.
          graph.Connect(previousNode, item);
        }
      }
    }

    return graph;
  }

  /// <summary>
  /// Depth-first walk over Outputs and the single Output. It is lazy: the delegate is called on the
  /// root at the first MoveNext, before the root is yielded.
  /// </summary>
  public static IEnumerable<INode> GetAllDescendantNodes(this INode node, Func<INode, bool>? continueProcessingPathDelegate = null, bool includeRootNode = true)
  {
    ArgumentNullException.ThrowIfNull(node);
    Stack<INode> stack = new Stack<INode>();

    if (continueProcessingPathDelegate?.Invoke(node) != false)
    {
      if (node is IHaveOutputNodes { Outputs: not null, } haveOutputNodes)
      {
        foreach (INode output in haveOutputNodes.Outputs)
        {
          stack.Push(output);
        }
      }

      if (node is IHaveOutputNode { Output: not null, } haveOutput)
      {
        stack.Push(haveOutput.Output);
      }
    }

    if (includeRootNode)
    {
      yield return node;
    }

    while (stack.Count > 0)
    {
      // Items are popped from a stack, so the most recently pushed output is visited first.
      INode item = stack.Pop();
      yield return item;
      if (continueProcessingPathDelegate?.Invoke(item) != false)
      {
        if (item is IHaveOutputNodes { Outputs: not null, } itemOutputNodes)
        {
          foreach (INode itemOutput in itemOutputNodes.Outputs)
          {
            stack.Push(itemOutput);
          }
        }

        if (item is IHaveOutputNode { Output: not null, } itemOutputNode)
        {
          stack.Push(itemOutputNode.Output);
        }
      }
    }
  }

  /// <summary>
  /// Falls back to the ILocalizer from the service locator. Uses the localized string for the
  /// node's type when that type has a valid key. Otherwise it uses the input node's Name, and an
  /// empty string for other nodes.
  /// </summary>
  public static string GetDisplayName(this INode node, ILocalizer? stringLocalizer = null)
  {
    if (stringLocalizer == null)
    {
      stringLocalizer = Locator.GetRequiredService<ILocalizer>();
    }

    Properties.LocalizationKey? localization = node.GetType().GetLocalization();
    if (localization.IsValid())
    {
      return stringLocalizer.GetString(localization.Value);
    }

    return node is IInputNode inputNode ? inputNode.Name : string.Empty;
  }

  public static IEnumerable<IOutputNode> GetOutputNodes(this INode node)
  {
    HashSet<INode> hashSet = new HashSet<INode>(ReferenceEqualityComparer.Instance);
    // Each node is returned and expanded only once, so a loop or merging branches end that path
    // instead of repeating. The comparer is by reference, so nodes that are equal but
    // distinct still count as new.
    return node.GetAllDescendantNodes(hashSet.Add, includeRootNode: false).Where(n => !hashSet.Contains(n)).OfType<IOutputNode>();
  }

  /// <summary>
  /// Depth-first, pre-order search upstream that yields each IInputNode, including the start node
  /// itself. The visited set uses default equality, not the reference comparer used in
  /// GetOutputNodes.
  /// </summary>
  public static IEnumerable<IInputNode> GetInputNodes(this INode node)
  {
    HashSet<INode> hashSet = new HashSet<INode>();
    Stack<INode> stack = new Stack<INode>();
    stack.Push(node);

    while (stack.Count > 0)
    {
      INode item = stack.Pop();

      if (!hashSet.Add(item))
      {
        continue;
      }

      if (item is IInputNode inputNode)
      {
        yield return inputNode;
      }

      if (item is IHaveInputNodes haveInputNodes && haveInputNodes.Inputs != null)
      {
        // Inputs are pushed in reverse so they pop in list order: with Inputs [A, B], B is pushed
        // first and A is visited first.
        for (int num = haveInputNodes.Inputs.Count - 1; num >= 0; num--)
        {
          stack.Push(haveInputNodes.Inputs[num]);
        }
      }
    }
  }

  /// <summary>
  /// Recursively yields the node and all nested children that are input nodes, parents before their
  /// children.
  /// </summary>
  public static IEnumerable<IInputNode> GetSubNodes(this INode node)
  {
    if (node is IInputNode inputNode)
    {
      yield return inputNode;
    }

    if (node is IHaveChildNodes haveChildNodes)
    {
      // ToList copies Children before recursing, so the loop runs over that copy instead of the
      // live collection.
      foreach (IInputNode subNode in haveChildNodes.Children.ToList().SelectMany(GetSubNodes))
      {
        yield return subNode;
      }
    }
  }

  /// <summary>
  /// Sets both sides of the link: the start's Output and, when the target accepts inputs, the
  /// target's Inputs.
  /// </summary>
  public static void LinkOutputTo(this IHaveOutputNode start, INode end)
  {
    start.Output = end;
    (end as IHaveInputNodes)?.Inputs.Add(start);
  }

  public static void BreakLink(this IHaveOutputNode start, INode end)
  {
    start.Output = null;
    (end as IHaveInputNodes)?.Inputs.Remove(start);
  }

  /// <summary>
  /// Creates the Outputs list on first use, then records the link on both sides.
  /// </summary>
  public static void LinkOutputTo(this IHaveOutputNodes start, INode end)
  {
    if (start.Outputs == null)
    {
      start.Outputs = new List<INode>();
    }

    start.Outputs.Add(end);
    (end as IHaveInputNodes)?.Inputs.Add(start);
  }

  /// <summary>
  /// A null end returns at once, before either side is touched.
  /// </summary>
  public static void BreakLink(this IHaveOutputNodes start, INode end)
  {
    if (end == null)
    {
      return;
    }

    start.Outputs?.Remove(end);
    (end as IHaveInputNodes)?.Inputs.Remove(start);
  }

  /// <summary>
  /// True when node can be reached again from its own outputs, compared by reference.
  /// </summary>
  public static bool IsLoop(this INode node)
  {
    INode self = node;
    return node.GetAllDescendantNodes(includeRootNode: false).Any(descendant => self == descendant);
  }

  /// <summary>
  /// A null node gives an empty string. A file input with an original path gives the file name
  /// without its extension, so "clips/take1.mov" gives "take1". Otherwise the node's Name is
  /// returned.
  /// </summary>
  public static string GetAutoMarkerName(this BaseInputNode node)
  {
    if (node == null)
    {
      return string.Empty;
    }

    if (node is BaseFileInputNode fileInputNode && !string.IsNullOrEmpty(fileInputNode.OriginalFilePath))
    {
      return Path.GetFileNameWithoutExtension(fileInputNode.OriginalFilePath);
    }

    return node.Name;
  }

  /// <summary>
  /// The data cache uses reference keys and is seeded with the root's data, so GetData runs once
  /// for the root. Every path graph from GetNodePaths reuses the same cache.
  /// </summary>
  public static IEnumerable<ExecutionGraph> GetExecutionGraphs(this INode node)
  {
    Dictionary<INode, INodeData> nodeDataCache = new Dictionary<INode, INodeData>(ReferenceEqualityComparer.Instance)
    {
      [node] = node.GetData()
    };

    // Select is lazy, so the path graphs are built and projected only as the caller enumerates
    // them. Each enumeration shares the cache captured here.
    return node.GetNodePaths().Select((Graph<INode> graph) => graph.GetExecutionGraph(nodeDataCache));
  }

  /// <summary>
  /// Same as the overload above, but also hands the root's data back to the caller through
  /// nodeData.
  /// </summary>
  public static IEnumerable<ExecutionGraph> GetExecutionGraphs(this INode node, out INodeData nodeData)
  {
    Dictionary<INode, INodeData> nodeDataCache = new Dictionary<INode, INodeData>(ReferenceEqualityComparer.Instance)
    {
      [node] = nodeData = node.GetData()
    };

    return node.GetNodePaths().Select((Graph<INode> graph) => graph.GetExecutionGraph(nodeDataCache));
  }

  /// <summary>
  /// Starts with an empty cache, so every node's data is computed fresh for this one graph.
  /// </summary>
  public static ExecutionGraph GetExecutionGraph(this Graph<INode> graph)
  {
    Dictionary<INode, INodeData> nodeDataCache = new Dictionary<INode, INodeData>(ReferenceEqualityComparer.Instance);
    return graph.GetExecutionGraph(nodeDataCache);
  }

  /// <summary>
  /// Maps each node to its data, computing a node's data only on a cache miss and storing it. The
  /// projected graph is then cloned into an ExecutionGraph.
  /// </summary>
  private static ExecutionGraph GetExecutionGraph(this Graph<INode> graph, Dictionary<INode, INodeData> nodeDataCache)
  {
    return graph.Project<INodeData>(delegate (INode n)
    {
      if (!nodeDataCache.TryGetValue(n, out INodeData value))
      {
        value = n.GetData(nodeDataCache);
        nodeDataCache.Add(n, value);
      }

      return value;
    }).Clone<ExecutionGraph>();
  }

  /// <summary>
  /// Runs two passes that rewrite the graph in place. The first splits eligible input nodes into
  /// per-stream nodes. The second replaces each file group with its member files. consuming is
  /// shared by both passes, so once a consume-all node is seen, no further splitting happens.
  /// </summary>
  private static void SetUsableNodes(Graph<INode> graph)
  {
    bool consuming = false;

    // ToList takes a snapshot, because the loop body removes and adds graph items.
    foreach (BaseInputNode inputNode in graph.GetAllItems().OfType<BaseInputNode>().ToList())
    {
      if (inputNode is not SubclipInputNode)
      {
        List<INode> connectedNodes = graph.GetNextItems(inputNode, false).ToList();
        SetUsableFileNodes(graph, inputNode, connectedNodes, ref consuming);
      }
    }

    foreach (FileGroupInputNode fileGroup in graph.GetAllItems().OfType<FileGroupInputNode>().ToList())
    {
      List<INode> groupConnectedNodes = graph.GetNextItems(fileGroup, false).ToList();
      // The group's successors are captured before the group is removed, so each member file can
      // be wired to them.
      graph.Remove(fileGroup, false);

      foreach (BaseFileInputNode file in fileGroup.Files(true))
      {
        // Members whose metadata failed to load are dropped, which matches how GetAncestorGraph
        // skips them.
        if (file.MetadataLoadStatus == MetadataLoadStatus.Fail)
        {
          continue;
        }

        graph.Add(file);
        // A file that is not split is wired straight to the group's successors.
        if (!SetUsableFileNodes(graph, file, groupConnectedNodes, ref consuming))
        {
          SetUsableMarkerNodes(graph, file, groupConnectedNodes);
        }
      }
    }
  }

  /// <summary>
  /// Returns true only when it removed the file and added one StreamInputNode per entry in
  /// fileInputNode.Streams, each wired to connectedNodes. It returns false, leaving the graph as it
  /// is, when any consume-all node is in the graph, when the node is not a FileInputNode with
  /// stream metadata, or when there is at most one video stream.
  /// </summary>
  internal static bool SetUsableFileNodes(Graph<INode> graph, BaseInputNode file, List<INode> connectedNodes, ref bool consuming)
  {
    if (consuming)
    {
      return false;
    }

    // The result is written back through ref, so later calls for the same graph return false at
    // once.
    consuming = graph.OfType<IConsumeAllInputs>().Any();
    if (consuming)
    {
      return false;
    }

    if (file is not FileInputNode { Metadata.Streams: { } streams, } fileInputNode)
    {
      return false;
    }

    // A file with two video streams and one audio stream passes this check. A file with one video
    // stream and one audio stream stays whole.
    if (streams.Count((Stream x) => x.IsVideo) <= 1)
    {
      return false;
    }

    graph.Remove(fileInputNode, false);
    foreach (StreamInputNode stream in fileInputNode.Streams)
    {
      StreamInputNode usableStream = new StreamInputNode(stream.Stream, fileInputNode, null);
      usableStream.NodeMetadata = new Metadata();
      // File-level metadata is merged first, then the stream's own metadata, into a new Metadata
      // object for each stream.
      usableStream.NodeMetadata.MergeMetadata(fileInputNode.NodeMetadata);
      usableStream.NodeMetadata.MergeMetadata(stream.NodeMetadata);
      graph.Add(usableStream);

      SetUsableMarkerNodes(graph, usableStream, connectedNodes);
    }

    return true;
  }

  /// <summary>
  /// Wires the node to each of the successors it stands in for.
  /// </summary>
  internal static void SetUsableMarkerNodes(Graph<INode> graph, INode node, List<INode> connectedNodes)
  {
    foreach (INode connected in connectedNodes)
    {
      graph.Connect(node, connected);
    }
  }

  /// <summary>
  /// A null stream is a no-op. Otherwise the stream is added and an edge is drawn from it into
  /// node.
  /// </summary>
  internal static void SetUsableMarkerNodes(Graph<INode> graph, INode node, StreamInputNode? stream)
  {
    if (stream == null)
    {
      return;
    }

    graph.Add(stream);
    graph.Connect(stream, node);
  }

  /// <summary>
  /// A stream node yields its single stream. A file node yields every stream in its metadata. Any
  /// other node yields nothing.
  /// </summary>
  internal static IEnumerable<Stream> GetStreams(BaseInputNode inputNode)
  {
    if (inputNode is StreamInputNode streamInputNode)
    {
      yield return streamInputNode.Stream;
      yield break;
    }

    if (inputNode is FileInputNode { Metadata.Streams: { } items, })
    {
      foreach (Stream item in items)
      {
        yield return item;
      }

      yield break;
    }
  }

  /// <summary>
  /// The node's InputFrameRate wins, then the stream's own rate, then 25.0 as the default.
  /// </summary>
  internal static double GetFramesPerSecond(BaseInputNode inputNode, Stream stream)
  {
    return inputNode.InputFrameRate ?? stream.FramesPerSecond ?? 25.0;
  }

  /// <summary>
  /// Builds the upstream graph, splits files and groups, then yields every path graph found from
  /// each leaf item of that graph.
  /// </summary>
  public static IEnumerable<Graph<INode>> GetNodePaths(this INode node)
  {
    Graph<INode> graph = node.GetAncestorGraph();
    SetUsableNodes(graph);

    foreach (INode leaf in graph.GetLeafItems())
    {
      foreach (Graph<INode> path in ProcessNode(leaf, graph))
      {
        yield return path;
      }
    }
  }

  /// <summary>
  /// A stream node uses its own name. A subclip uses the name of its first stream whose output type
  /// is exactly Video. A file node uses the stream at the frame's StreamIndex. Any other node, or a
  /// null name, gives an empty string.
  /// </summary>
  public static string GetStreamName(BaseInputNode currentNode, Lib.Models.Framing.Frame currentFrame)
  {
    StreamInputNode? streamInputNode;
    if ((streamInputNode = currentNode as StreamInputNode) == null)
    {
      if (currentNode is not SubclipInputNode subclipInputNode)
      {
        if (currentNode is not FileInputNode fileInputNode)
        {
          return string.Empty;
        }

        return fileInputNode.Streams[currentFrame.StreamIndex].Name ?? string.Empty;
      }

      streamInputNode = subclipInputNode.Streams.FirstOrDefault((x) => x.OutputTypes == NodeDataTypes.Video);
      if (streamInputNode == null)
      {
        return string.Empty;
      }
    }

    return streamInputNode.Name ?? string.Empty;
  }

  /// <summary>
  /// Walks backward from node and yields one graph per independent path. A consume-all node
  /// downstream merges all inputs into one graph. Stream inputs are paired into shared graphs. Each
  /// remaining input branches into its own cloned graph and is followed recursively.
  /// </summary>
  private static IEnumerable<Graph<INode>> ProcessNode(INode node, Graph<INode> graph, Graph<INode>? workingGraph = null)
  {
    Graph<INode> searchGraph = workingGraph ?? graph;
    // Looks for consume-all nodes downstream in the working graph when one exists, otherwise in
    // the full graph.
    bool consumesAllInputs = searchGraph.GetAllNextItems(node, true).OfType<IConsumeAllInputs>().Any();
    List<INode> previousNodes = graph.GetPreviousItems(node, false).ToList();

    // A node with no inputs ends the path: it yields the graph built so far, or a graph holding
    // just this node.
    if (!previousNodes.Any())
    {
      yield return workingGraph ?? new Graph<INode>(new INode[] { node });
      yield break;
    }

    // All inputs are added to one shared graph, which is not cloned, so the whole upstream ends up
    // in a single result.
    if (consumesAllInputs)
    {
      Graph<INode> consumingGraph = workingGraph ?? new Graph<INode>(new INode[] { node });

      foreach (INode previousNode in previousNodes)
      {
        consumingGraph.Add(previousNode);
        consumingGraph.Connect(previousNode, node);
        // The recursive call is lazy; Count() forces it to run so that it adds nodes to
        // consumingGraph. Its own yielded graphs are discarded.
        _ = ProcessNode(previousNode, graph, consumingGraph).Count();
      }

      yield return consumingGraph;
      yield break;
    }

    List<StreamInputNode> streamNodes = previousNodes.OfType<StreamInputNode>().ToList();

    // Each pair gets its own graph with both streams wired into node. The pair is then removed
    // from previousNodes, so it does not branch again below, and the paired streams are not
    // followed further upstream.
    foreach ((StreamInputNode firstStream, StreamInputNode secondStream) in streamNodes.PairStreams())
    {
      // Cloning keeps sibling branches from writing into each other's graphs.
      Graph<INode> pairGraph = (workingGraph == null) ? new Graph<INode>(new INode[] { node }) : workingGraph.Clone();
      SetUsableMarkerNodes(pairGraph, node, firstStream);
      SetUsableMarkerNodes(pairGraph, node, secondStream);
      previousNodes.Remove(secondStream);
      previousNodes.Remove(firstStream);

      yield return pairGraph;
    }

    // With inputs A and B that are not streams, this yields at least two graphs: one containing
    // node ← A and its ancestors, and one containing node ← B and its ancestors.
    foreach (INode previousNode in previousNodes)
    {
      Graph<INode> pathGraph = (workingGraph == null) ? new Graph<INode>(new INode[] { node }) : workingGraph.Clone();
      pathGraph.Add(previousNode);
      pathGraph.Connect(previousNode, node);

      foreach (Graph<INode> path in ProcessNode(previousNode, graph, pathGraph))
      {
        yield return path;
      }
    }
  }

  /// <summary>
  /// True only when the detected format equals "image", ignoring case. A null FileInfo gives false.
  /// </summary>
  public static bool IsHeic(this FileInputNode fileInputNode)
  {
    return string.Equals(fileInputNode.FileInfo?.DetectedFormat, "image", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Returns the longest duration across the node's streams, or null when the node has no file
  /// info.
  /// </summary>
  public static TimeSpan? GetMaximumDuration(this BaseInputNode inputNode)
  {
    VideoFileInfo? fileInfo = inputNode switch
    {
      StreamInputNode streamInputNode => streamInputNode.FileNode.FileInfo,
      FileInputNode fileInputNode => fileInputNode.FileInfo,
      _ => null,
    };
    if (fileInfo == null)
    {
      return null;
    }

    TimeSpan? result = null;
    foreach (Stream stream in GetStreams(inputNode))
    {
      TimeSpan? timeSpan = null;

      if (fileInfo.Metadata is { Streams: not null, } ffmpegMetadata)
      {
        if (ffmpegMetadata.SeekMode == SeekMode.Unknown)
        {
          // With an unknown seek mode, a positive stream duration is used. Otherwise the container
          // duration is used, which is 0 when that duration is missing.
          if (stream.Duration > 0)
          {
            timeSpan = TimeSpan.FromSeconds(stream.Duration);
          }
          else if (ffmpegMetadata.Format is { } format)
          {
            timeSpan = TimeSpan.FromSeconds(format.Duration.GetValueOrDefault());
          }
        }
        else if (ffmpegMetadata.SeekMode == SeekMode.Bytes)
        {
          // Byte-seek files divide a frame count by the frame rate: 250 frames at 25 fps gives 10
          // s. The count comes from the loaded index when there is one, otherwise from the
          // metadata stream at stream.Index.
          timeSpan = fileInfo.Index is { IsLoaded: true, } index
            ? TimeSpan.FromSeconds(index.GetFrameCount(stream.Index) / GetFramesPerSecond(inputNode, stream))
            : TimeSpan.FromSeconds(ffmpegMetadata.Streams[stream.Index].NumberOfFrames / GetFramesPerSecond(inputNode, stream));
        }
      }

      // Keeps the maximum. A null or non-larger span is skipped once result is set, because null >
      // x is false. For streams of 10 s, null and 12 s, the result is 12 s.
      if (result.HasValue && !(timeSpan > result))
      {
        continue;
      }

      result = timeSpan;
    }

    return result;
  }

  /// <summary>
  /// Container format names whose files are shown directly as their own image. Contains on this
  /// list is case-sensitive.
  /// </summary>
  private static List<string> ImageFormats { get; } = new List<string>
    {
        "jpeg",
        "svg",
        "png",
        "gif",
        "bmp"
    };

  /// <summary>
  /// A file whose format name is in the list returns its own path. Every other node asks for a
  /// preview path.
  /// </summary>
  internal static async Task<string> GetImagePath(IInputNode node, IBitmapService bitmapService)
  {
    if (node is FileInputNode { Metadata.Format.FormatName: { } formatName, } fileInputNode && ImageFormats.Contains(formatName))
    {
      return fileInputNode.FilePath;
    }

    return await GetPreviewPathForNode(node, bitmapService).ConfigureAwait(continueOnCapturedContext: false);
  }

  private static async Task<string> GetPreviewPathForNode(IInputNode node, IBitmapService bitmapService)
  {
    // Uses the bundled marker image when a file has at least one stream and all of its streams are
    // marker images, or when a stream node is one. The Count > 0 check stops All from being true
    // for an empty list.
    if ((node is FileInputNode { Streams.Count: > 0, } fileInputNode && fileInputNode.Streams.All((x) => NodeDataTypeMixins.GetNodeDataType(x.Stream, null) == NodeDataTypes.MarkerImage)) || (node is StreamInputNode streamInputNode && NodeDataTypeMixins.GetNodeDataType(streamInputNode.Stream, null) == NodeDataTypes.MarkerImage))
    {
      return Path.Combine(AppContext.BaseDirectory, "Images\\MarkerImage.png");
    }

    // A null result from the bitmap service becomes an empty string.
    return await bitmapService.GetPreviewPathForNode(node).ConfigureAwait(continueOnCapturedContext: false) ?? string.Empty;
  }
}

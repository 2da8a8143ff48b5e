using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using CommunityToolkit.Diagnostics;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
///     A graph class representing a directed bidirectional acyclic graph
/// </summary>
/// <typeparam name="T">The type contained within the nodes of the graph</typeparam>
public class Graph<T> : IEquatable<Graph<T>>, IEnumerable<T>
{
    private Dictionary<T, Vertex> Items { get; } = [];

    /// <summary>
    ///     Creates an empty graph
    /// </summary>
    public Graph()
    {
    }

    /// <summary>
    ///     Creates a graph from the given values
    /// </summary>
    /// <param name="items">Initial set of vertices</param>
    public Graph(IEnumerable<T> items)
    {
        foreach (var vertex in items)
        {
            Add(vertex);
        }
    }

    /// <summary>
    ///     Creates a graph from the given values
    /// </summary>
    /// <param name="items">Initial set of vertices</param>
    public Graph(params T[] items) : this(items.AsEnumerable())
    {
    }

    /// <summary>
    ///     Represents a tuple of input vertex and output vertex
    /// </summary>
    protected readonly record struct Edge(T Source, T Destination);

    /// <summary>
    ///     Represents a vertex in the graph
    /// </summary>
    /// <param name="Value">The value within the vertex</param>
    private sealed record Vertex(T Value) : IEquatable<Vertex>
    {
        /// <summary>
        ///     Represents all incoming connections
        /// </summary>
        public HashSet<T> Inputs { get; init; } = new();

        /// <summary>
        ///     Represents all outgoing connections
        /// </summary>
        public HashSet<T> Outputs { get; init; } = new();

        /// <inheritdoc />
        public bool Equals(Vertex? other)
        {
            // Two vertices are equal only when their value and both neighbour sets match. A graph
            // equality check therefore also compares the links.
            return other is not null
                && (ReferenceEquals(this, other)
                    || (EqualityComparer<T>.Default.Equals(Value, other.Value)
                        && Inputs.SetEquals(other.Inputs)
                        && Outputs.SetEquals(other.Outputs)));
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // This hash follows HashSet enumeration order, so two sets with equal members but
            // different insertion histories may hash differently even though Equals treats them as
            // equal.
            HashCode hash = new();
            hash.Add(Value);
            Inputs.ForEach(hash.Add);
            Outputs.ForEach(hash.Add);

            return hash.ToHashCode();
        }

        /// <summary>
        ///     Creates a vertex from an existing value
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator Vertex(T value)
        {
            return new Vertex(value);
        }

        /// <summary>
        ///     Deconstructs the vertex into its value
        /// </summary>
        /// <param name="Value">Value contained in the vertex</param>
        public void Deconstruct(out T Value)
        {
            Value = this.Value;
        }

        /// <summary>
        /// This copy constructor is used by with-expressions. It shares the Inputs and Outputs sets
        /// rather than copying them, and any init override then replaces them.
        /// </summary>
        private Vertex(Vertex original)
        {
            Value = original.Value;
            Inputs = original.Inputs;
            Outputs = original.Outputs;
        }
    }

    /// <summary>
    ///     Adds a <paramref name="item" /> to the graph
    /// </summary>
    /// <param name="item">The value within the vertex</param>
    /// <returns><b>True</b> if the <paramref name="item" /> can be added and is added</returns>
    public bool Add(T item)
    {
        // The implicit conversion wraps item in a vertex with no links. A duplicate is rejected,
        // returns false, and keeps its existing links.
        return Items.TryAdd(item, item);
    }

    /// <summary>
    ///     Removes the vertex containing <paramref name="item" /> and its edges; with
    ///     <paramref name="connect" /> each of its inputs is linked to each of its outputs
    /// </summary>
    /// <returns><b>True</b> if the value was in the graph</returns>
    public bool Remove(T item, bool connect = true)
    {
        if (!Items.Remove(item, out var vertex))
            return false;

        vertex.Inputs.ForEach(x => Items[x].Outputs.Remove(item));
        vertex.Outputs.ForEach(x => Items[x].Inputs.Remove(item));

        if (connect)
            vertex.Inputs.ForEach(input => vertex.Outputs.ForEach(output => Connect(input, output)));

        return true;
    }

    /// <summary>
    ///     Puts <paramref name="replacement" /> in the place of <paramref name="original" />,
    ///     with the same inputs and outputs
    /// </summary>
    public void Replace(T original, T replacement)
    {
        EnsureInGraph(original, out var vertex);
        Items.Remove(original);
        Items[replacement] = new Vertex(replacement) { Inputs = vertex.Inputs, Outputs = vertex.Outputs };

        vertex.Inputs.ForEach(x => Items[x].Outputs.Replace(original, replacement));
        vertex.Outputs.ForEach(x => Items[x].Inputs.Replace(original, replacement));
    }

    /// <summary>
    ///     Returns whether the graph contains the value
    /// </summary>
    /// <param name="item">The value within the vertex</param>
    /// <returns><b>True</b> if the value is an item within the graph</returns>
    public bool Contains(T item)
    {
        return Items.ContainsKey(item);
    }

    /// <summary>
    ///     Adds an edge from the vertex containing <paramref name="from" />
    ///     to the vertex containing <paramref name="to" />
    /// </summary>
    /// <param name="from">First value</param>
    /// <param name="to">Second value</param>
    public void Connect(T from, T to)
    {
        // Both ends must already be in the graph, because Connect never adds vertices. Adding the
        // same edge twice has no effect because both sides use sets.
        EnsureInGraph(from, out var fromVertex);
        EnsureInGraph(to, out var toVertex);

        fromVertex.Outputs.Add(to);
        toVertex.Inputs.Add(from);
    }

    /// <summary>
    ///     Inserts the vertex containing <paramref name="item" /> after the vertex containing
    ///     <paramref name="after" />, so that the outputs of <paramref name="after" /> become
    ///     the vertex containing <paramref name="item" />, whose outputs become
    ///     all of the vertices previously targeted by <paramref name="after" />
    /// </summary>
    /// <param name="after">The value being inserted after</param>
    /// <param name="item">The value being inserted</param>
    public void InsertAfter(T after, T item)
    {
        EnsureInGraph(after, out var afterVertex);

        // The inserted vertex shares afterVertex's Outputs set by reference rather than copying
        // it. Assigning through the indexer replaces any existing vertex for item, along with its
        // links.
        Items[item] = new Vertex(item)
        {
            Inputs = [after],
            Outputs = afterVertex.Outputs
        };

        // The with-copy takes Inputs by reference and only swaps Outputs, so after keeps its
        // predecessors. afterVertex.Outputs now belongs only to the inserted vertex.
        Items[after] = afterVertex with { Outputs = [item] };

        // Every old successor now takes item as its predecessor in place of after. The loop reads
        // afterVertex, the record from before the with-copy, so it still walks the old outputs.
        afterVertex.Outputs.ForEach(x => Items[x].Inputs.Replace(after, item));
    }

    /// <summary>
    ///     Inserts the vertex containing <paramref name="item" /> into the edge leading from the
    ///     vertex containing the first value of <paramref name="between" /> to the vertex
    ///     containing the second value
    /// </summary>
    /// <param name="between">Set of two values which <paramref name="item" /> will be inserted between</param>
    /// <param name="item">The value being inserted</param>
    public void Insert((T, T) between, T item)
    {
        // The first value is the source of the edge and the second is its destination, despite the
        // names child and parent.
        var (child, parent) = between;

        EnsureInGraph(child, out var childVertex);
        EnsureInGraph(parent, out var parentVertex);

        // Assigning through the indexer replaces any existing vertex for item. The edge child ->
        // parent is rewired as child -> item -> parent, while parent's other inputs and child's
        // other outputs stay in place.
        Items[item] = new Vertex(item) { Inputs = [child], Outputs = [parent] };

        childVertex.Outputs.Replace(parent, item);
        parentVertex.Inputs.Replace(child, item);
    }

    /// <summary>
    ///     Returns all of the vertices that are targeted by the vertex containing <paramref name="item" />
    ///     (Depth 2)
    /// </summary>
    /// <param name="item">The value of the parent vertex</param>
    /// <param name="includeInput">Include the parent vertex in the list</param>
    /// <returns></returns>
    public IEnumerable<T> GetNextItems(T item, bool includeInput = false)
    {
        // Because this is an iterator, the membership check runs only when enumeration starts, not
        // when the method is called.
        EnsureInGraph(item, out var vertex);

        if (includeInput)
        {
            yield return item;
        }

        foreach (var output in vertex.Outputs)
        {
            yield return output;
        }
    }

    /// <summary>
    ///     Returns all of the vertices in the graph that target the vertex containing <paramref name="item" />
    ///     (Depth 1)
    /// </summary>
    /// <param name="item">The value of the child vertex</param>
    /// <param name="includeInput">Include the parent vertex in the list</param>
    /// <returns></returns>
    public IEnumerable<T> GetPreviousItems(T item, bool includeInput = false)
    {
        EnsureInGraph(item, out var vertex);

        if (includeInput)
        {
            yield return item;
        }

        foreach (var input in vertex.Inputs)
        {
            yield return input;
        }
    }

    /// <summary>
    ///     Returns all of the vertices in the graph that target the vertex containing <paramref name="item" />
    ///     using a Breadth-first search algorithm
    ///     (Performed from depth 1)
    /// </summary>
    /// <param name="item">The value of the child vertex</param>
    /// <param name="includeInput">Include the parent vertex in the list</param>
    /// <returns></returns>
    public IEnumerable<T> GetAllPreviousItems(T item, bool includeInput = false)
    {
        // This check runs eagerly, unlike the one in the lazy GetAllBfs, so a missing item throws
        // at call time.
        EnsureInGraph(item, out _);

        return GetAllBfs(item, x => GetPreviousItems(x, false), includeInput);
    }

    /// <summary>
    ///     Returns all of the vertices that are targeted by the vertex containing <paramref name="item" />
    ///     using a Breadth-first search algorithm
    /// </summary>
    /// <param name="item">The value of the parent vertex</param>
    /// <param name="includeInput">Include the child vertex in the list</param>
    /// <returns></returns>
    public IEnumerable<T> GetAllNextItems(T item, bool includeInput = false)
    {
        EnsureInGraph(item, out _);

        return GetAllBfs(item, x => GetNextItems(x, false), includeInput);
    }

    /// <summary>
    ///     Returns all of the vertices of the graph with no incoming connections
    /// </summary>
    public IEnumerable<T> GetRootItems()
    {
        // Keys are already unique, so Distinct does not change the result.
        return Items.Where(x => x.Value is { Inputs.Count: 0 }).Select(x => x.Key).Distinct();
    }

    /// <summary>
    ///     Returns all of the vertices of the graph with no outgoing connections
    /// </summary>
    public IEnumerable<T> GetLeafItems()
    {
        return Items.Where(x => x.Value is { Outputs.Count: 0 }).Select(x => x.Key).Distinct();
    }

    /// <summary>
    ///     Returns all of the vertices of the graph
    /// </summary>
    public IEnumerable<T> GetAllItems()
    {
        return Items.Keys;
    }

    /// <summary>
    ///     Returns all of the vertices in the graph walking down from the root vertices using
    ///     a Breadth-first search algorithm
    /// </summary>
    public IEnumerable<T> GetAllItemsFromRoot()
    {
        // A vertex below two roots appears once per root.
        // Vertices on a cycle that have no root are never reached.
        return GetRootItems().SelectMany(x => GetAllNextItems(x, true));
    }

    /// <summary>
    ///     Clones the graphs
    /// </summary>
    /// <returns>The cloned graph</returns>
    public Graph<T> Clone()
    {
        return Clone<Graph<T>>();
    }

    /// <summary>
    ///     Clones the graphs
    /// </summary>
    /// <typeparam name="TGraph">Class type of the cloned graph, used for inherited graphs</typeparam>
    /// <returns>The cloned graph</returns>
    public TGraph Clone<TGraph>() where TGraph : Graph<T>, new()
    {
        // new() is used so that subclasses clone into their own type. The target starts empty, and
        // every vertex is then written in directly.
        TGraph target = new();

        foreach (var (value, vertex) in Items)
        {
            var inputs = new HashSet<T>();

            foreach (T input in vertex.Inputs)
            {
                inputs.Add(input);
            }

            var outputs = new HashSet<T>();

            foreach (T output in vertex.Outputs)
            {
                outputs.Add(output);
            }

            // The with-copy keeps Value and replaces both sets with fresh ones, so changes to the
            // clone's links never reach this graph. The values themselves are shared, not copied.
            var targetVertex = vertex with { Inputs = inputs, Outputs = outputs };

            target.Items[value] = targetVertex;
        }

        return target;
    }

    /// <summary>
    ///     Converts all vertices to a <typeparamref name="TProjection" /> using a provided projection
    /// </summary>
    /// <param name="project">A conversion function</param>
    /// <typeparam name="TProjection">The target vertex type</typeparam>
    /// <returns>A copy of the graph default-converted into <typeparamref name="TProjection" /></returns>
    /// <remarks>
    /// Typically, any vertex not linked to the sink is not serialized and thrown away
    /// To capture each item within the graph, use <see cref="Project{TProjection}(System.Func{T,TProjection})"/>
    /// </remarks>
    public Graph<TProjection> Project<TProjection>(Func<T, TProjection> project)
    {
        Guard.IsNotNull(project);

        Graph<TProjection> graph = new();

        // Each vertex is listed after all of its inputs, sources before sinks, so project runs in
        // flow order, even where a vertex is reached by paths of different lengths. The visited
        // set uses the same default equality as the graph's keys, so project runs once per vertex.
        List<T> ordered = [];
        HashSet<T> visited = [];
        void Visit(T item)
        {
            if (!visited.Add(item))
                return;

            Items[item].Inputs.ForEach(Visit);
            ordered.Add(item);
        }

        Items.Keys.ForEach(Visit);
        var convertedItems = ordered.ToDictionary(x => x, x => project(x));

        foreach (var (value, vertex) in Items)
        {
            var convertedValue = convertedItems[value];

            HashSet<TProjection> inputs = [];

            foreach (T input in vertex.Inputs)
            {
                inputs.Add(convertedItems[input]);
            }

            HashSet<TProjection> outputs = [];

            foreach (T output in vertex.Outputs)
            {
                outputs.Add(convertedItems[output]);
            }

            // The indexer is used rather than Add, so two values that project to equal results
            // collapse into one vertex and the last one wins.
            graph.Items[convertedValue] = new Graph<TProjection>.Vertex(convertedValue)
            {
                Inputs = inputs,
                Outputs = outputs
            };
        }

        return graph;
    }

    /// <summary>
    /// This walk keeps a visited set, so a node reachable by several paths or through a cycle is
    /// yielded only once. The graph itself never prevents a cycle, since Connect
    /// and the insert methods accept any pair.
    /// </summary>
    private static IEnumerable<T> GetAllBfs(T startingItem, Func<T, IEnumerable<T>> getNextItems,
        bool includeInput)
    {
        Queue<T> queue = new();
        HashSet<T> visited = new();

        if (includeInput)
        {
            queue.Enqueue(startingItem);
        }
        else
        {
            foreach (var nextItem in getNextItems(startingItem))
            {
                queue.Enqueue(nextItem);
            }
        }

        // current only holds the current item for the length of one loop step.
        T? current = default;

        while (queue.Count > 0)
        {
            current = queue.Dequeue();

            if (!visited.Add(current))
            {
                current = default;
                continue;
            }

            yield return current;

            var nextItems = getNextItems(current);

            foreach (var nextItem in nextItems)
            {
                queue.Enqueue(nextItem);
            }

            current = default;
        }
    }

    // Throws when `item` is not within the graph
    private void EnsureInGraph(T item, out Vertex vertex)
    {
        var isInGraph = Items.TryGetValue(item, out vertex);
        Guard.IsTrue(isInGraph, $"{item} is not within the graph");
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return Equals(obj as Graph<T>);
    }

    /// <inheritdoc />
    public bool Equals(Graph<T>? other)
    {
        // The count check followed by a lookup of each key means both graphs have exactly the same
        // key set.
        if (other is null || Items.Count != other.Items.Count)
        {
            return false;
        }

        foreach (var (value, vertex) in Items)
        {
            if (!other.Items.TryGetValue(value, out var otherVertex) || !vertex.Equals(otherVertex))
            {
                return false;
            }
        }

        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        HashCode hash = new();
        // Dictionary enumeration order can differ between graphs that Equals treats as equal, so
        // their hashes may differ.
        Items.ForEach(hash.Add);

        return hash.ToHashCode();
    }

    /// <inheritdoc />
    public IEnumerator<T> GetEnumerator()
    {
        return Items.Keys.GetEnumerator();
    }

    /// <inheritdoc cref="IEnumerable.GetEnumerator" />
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new();

        builder.AppendLine(CultureInfo.InvariantCulture,
            $"Edges in {typeof(T).Name}: {Items.Count}");

        // Each output of each vertex is one directed edge, as in Connections. The header count on
        // the line above is the number of vertices, not edges.
        var edges = Items.SelectMany(kv => kv.Value.Outputs, (kv, output) => (kv.Key, output));

        using var edgeEnumerator = edges.GetEnumerator();

        while (edgeEnumerator.MoveNext())
        {
            var (input, output) = edgeEnumerator.Current;

            // Only the runtime type names of the two ends are printed, so edges between values of
            // the same type look the same.
            builder.AppendLine(CultureInfo.InvariantCulture,
                $"{input.GetType().Name} => {output.GetType().Name}");
        }

        return builder.ToString();
    }

    protected IEnumerable<Edge> Connections
    {
        get
        {
            foreach (var (value, vertex) in Items)
            {
                foreach (T output in vertex.Outputs)
                {
                    yield return new Edge(value, output);
                }
            }
        }
    }
}

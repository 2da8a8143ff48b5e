/*
 * Holds one immutable history entry whose properties are set only at construction or by a
 * with-expression, defaulting to empty text and lists; Newtonsoft.Json serializes all but
 * IsProcessing and NodeCount.
 */
using System;
using System.Collections.Generic;
using INPUT.ViewModels.Workflows;
using INPUT.ViewModels.Nodes;

using Newtonsoft.Json;

namespace INPUT.ViewModels.Workflows;

public record HistoryEvent {
    /// <summary>
    /// Each new instance draws a fresh Guid unless one is given; a with-expression copy keeps the
    /// source's Id.
    /// </summary>
    [JsonProperty("Id")]
    public Guid Id {
        get;
        init;
    } = Guid.NewGuid();

    [JsonProperty("Created")]
    public DateTime Created {
        get;
        init;
    } = DateTime.UtcNow;

    [JsonProperty("Description")]
    public string Description {
        get;
        init;
    } = string.Empty;

    [JsonProperty("Name")]
    public string Name {
        get;
        init;
    } = string.Empty;

    [JsonProperty("Inputs")]
    public IReadOnlyList<HistoryFileRef> Inputs {
        get;
        init;
    } = Array.Empty<HistoryFileRef>();

    [JsonProperty("Outputs")]
    public IReadOnlyList<HistoryFileRef> Outputs {
        get;
        init;
    } = Array.Empty<HistoryFileRef>();

    /// <summary>
    /// Left out of JSON, so deserialized events always read false.
    /// </summary>
    [JsonIgnore]
    public bool IsProcessing {
        get;
        init;
    } = false;

    [JsonProperty("User")]
    public string User {
        get;
        init;
    } = string.Empty;

    [JsonProperty("Nodes")]
    public IReadOnlyList<INPUT.ViewModels.Nodes.IOutputNode> Nodes {
        get;
        init;
    } = Array.Empty<INPUT.ViewModels.Nodes.IOutputNode>();

    /// <summary>
    /// Computed from Nodes on each read; throws if Nodes was initialized to null.
    /// </summary>
    [JsonIgnore]
    public int NodeCount {
        get => Nodes.Count;
    }
}

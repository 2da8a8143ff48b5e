/*
 * Captures a camera's map state as a record that can be saved to and read from JSON. One
 * constructor snapshots a live CameraViewModel, keeping input nodes only as their Ids and
 * annotations as AnnotationDto copies. The JsonConstructor rebuilds the record from saved JSON.
 * InputNodes is not serialized, so InputNodeIds is the only stored link to the nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;
using Newtonsoft.Json;
using Color = System.Windows.Media.Color;

namespace INPUT.ViewModels.Mapping.ProjectMap;

// Model classes for JSON deserialization
public record CameraSaveData
{
    public CameraSaveData(CameraViewModel viewModel)
    {
        Name = viewModel.Name;
        // Only the Location is kept, and it is null when the view model has no GPS data.
        GpsData = viewModel.GpsData?.Location;
        DateRange = viewModel.DateRange;
        StartTime = viewModel.StartTime;
        Color = viewModel.Color;
        InputNodeIds = viewModel.InputNodes.Select(x => x.Id).ToList();
        Annotations = viewModel.Annotations.Select(x => new AnnotationDto(x)).ToList();
        Viewport = viewModel.Viewport;
    }

    /// <summary>
    /// Json.NET matches these parameters to JSON properties by name, and viewport defaults to null
    /// for saved data that lacks it.
    /// </summary>
    [JsonConstructor]
    public CameraSaveData(string name, GpsLocation gpsData, Color color, DateRange? dateRange, DateTime? startTime, List<Guid> inputNodeIds, List<AnnotationDto> annotations, Rect? viewport = null)
    {
        Name = name;
        GpsData = gpsData;
        Color = color;
        DateRange = dateRange;
        StartTime = startTime;
        InputNodeIds = inputNodeIds;
        Annotations = annotations;
        Viewport = viewport;
    }

    public GpsLocation? GpsData { get; set; }

    public Color Color { get; set; }

    public DateRange? DateRange { get; set; }

    public DateTime? StartTime { get; set; }

    /// <summary>
    /// This is get-only, so it can be set only through the constructors.
    /// </summary>
    public List<Guid> InputNodeIds { get; }

    public string Name { get; set; }

    public Rect? Viewport { get; set; }

    /// <summary>
    /// This starts empty and is not restored from JSON.
    /// </summary>
    [JsonIgnore]
    public List<StreamInputNode> InputNodes { get; set; } = [];

    public List<AnnotationDto> Annotations { get; set; } = [];
}

/*
 * Works out where a node was recorded from its metadata, and chooses a GPS start location that
 * depends on the node type. Subclips and markers look up the fix at a specific frame in the given
 * time zone. File and stream nodes use the start of their GPS index. All values are set once in
 * the constructor and are read-only afterwards.
 */
using System;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.Views.Dialogs;
using Microsoft.FeatureManagement;

namespace INPUT.ViewModels.Nodes.MetadataProviders;

public class LocationSettingsProvider
{
    /// <summary>
    /// The node must not be null, because its metadata is read before any type test.
    /// </summary>
    public LocationSettingsProvider(BaseInputNode value, TimeZoneInfo timeZone)
    {
        LocationAddress = value.NodeMetadata.GetLocationAddress();
        GpsData = value.NodeMetadata.GetLocationLatLong();
        LocationName = value.NodeMetadata.GetLocationName();

        switch (value)
        {
            case SubclipInputNode subclip:
                // With no GPS index or no in-frame, this falls back to the index's start location,
                // which is null when there is no index.
                if (subclip.GpsIndex is null || subclip.Subclip?.InFrame is null)
                {
                    FileGpsStartLocation = subclip.GpsIndex?.GetStartLocation();
                }
                else
                {
                    FileGpsStartLocation = subclip.GpsIndex.GetTimestampedGpsLocation(subclip.Subclip.InFrame, timeZone);
                }
                break;

            // A FileInputNode without a GPS index skips this case and ends at the default, which
            // gives null.
            case FileInputNode fileNode when fileNode.GpsIndex is not null:
                FileGpsStartLocation = fileNode.GpsIndex.GetStartLocation();
                break;

            case StreamInputNode streamNode:
                switch (streamNode.FileNode)
                {
                    case null:
                        FileGpsStartLocation = null;
                        break;
                    // A parent file node with no GPS index matches neither case, so the location
                    // stays null.
                    case { GpsIndex: not null } fileNode:
                        FileGpsStartLocation = fileNode.GpsIndex.GetStartLocation(streamNode.Stream);
                        break;
                }

                break;

            case MarkerInputNode markerNode:
                // A marker needs both its source file's GPS index and its source frame. If either
                // is missing, the result is null.
                FileGpsStartLocation = markerNode switch
                {
                    { SourceFile.GpsIndex: not null, SourceFrame: not null } =>
                        markerNode.SourceFile.GpsIndex.GetTimestampedGpsLocation(markerNode.SourceFrame, timeZone),
                    _ => null
                };
                break;

            default:
                FileGpsStartLocation = null;
                break;
        }
    }
    
    public GpsLocation FileGpsStartLocation { get; }
    public GpsLocation GpsData { get; }
    public string LocationAddress { get; }
    public string LocationName { get; }
}

/*
 * Holds the location fields and map pins for one input node and writes the chosen location back to
 * that node. LoadFromNode clears the selection and pins, reads the name and address through
 * LocationSettingsProvider, and keeps the node's video and audio streams. It then shows one pin
 * for a marker or subclip, or one pin per distinct stream location otherwise. ResetLocation
 * rebuilds the stream pins only when the RequireFullApp feature is enabled, and ApplyToNode copies
 * the selection, address and name onto the sub-nodes.
 */
using System.Collections.ObjectModel;
using Microsoft.FeatureManagement;
using CommunityToolkit.Mvvm.ComponentModel;
using Esri.ArcGISRuntime.Geometry;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;

namespace INPUT.ViewModels.Mapping;

public partial class MapViewModel : ObservableObject
{
    private IFeatureManager featureManager;

    private ITimeZoneProvider timeZoneProvider;

    public const double DefaultMapScale = 2000;

    [ObservableProperty]
    private bool _IsMapAvailable;

    public ObservableCollection<MapGps> GpsLocations { get; }

    [ObservableProperty]
    private MapGps? _SelectedGpsData;

    [ObservableProperty]
    private string? _LocationAddress;

    [ObservableProperty]
    private string? _LocationName;

    /// <summary>
    /// Set only by LoadFromNode and read by ResetLocation and OnSelectedGpsDataChanged, so those
    /// expect LoadFromNode to have run first.
    /// </summary>
    private IReadOnlyList<StreamInputNode> Streams { get; set; }

    public async Task ResetLocation()
    {
        // When the feature is off, nothing is cleared or rebuilt.
        if (await featureManager.IsEnabledAsync(Feature.RequireFullApp).ConfigureAwait(true))
        {
            // Cleared to empty strings here, whereas LoadFromNode with a null node sets them to
            // null.
            LocationName = string.Empty;
            LocationAddress = string.Empty;
            SelectedGpsData = null;
            GpsLocations.Clear();

            GpsLocations.AddRange(GetStreamLocations(Streams));
        }
    }

    public virtual Task LoadFromNode(BaseInputNode? value)
    {
        SelectedGpsData = null;
        GpsLocations.Clear();

        if (value is not null)
        {
            LocationSettingsProvider provider = new LocationSettingsProvider(value, timeZoneProvider.Current);

            LocationName = provider.LocationName;

            LocationAddress = provider.LocationAddress;

            // Only streams that are video or audio are kept; the list made below stops later
            // counts from walking the sub-nodes again.
            IEnumerable<StreamInputNode> streams = value.GetSubNodes().OfType<StreamInputNode>()
                .Where(x => x.Stream.IsVideo || x.Stream.IsAudio);

            Streams = streams.ToList();

            if (value is MarkerInputNode or SubclipInputNode)
            {
                // An explicit GpsData wins; otherwise the file's start location is used, and with
                // neither no pin is shown.
                GpsLocation? currentGpsLocation = provider.GpsData ?? provider.FileGpsStartLocation;

                if (currentGpsLocation is not null)
                {
                    GpsLocations.Add(new MapGps(currentGpsLocation, DefaultMapScale));
                }
            }
            else
            {
                GpsLocations.AddRange(GetStreamLocations(Streams));
            }
        }
        else
        {
            LocationAddress = null;
            LocationName = null;
            Streams = [];
        }

        return Task.CompletedTask;
    }

    private static IEnumerable<MapGps> GetStreamLocations(IEnumerable<StreamInputNode> streamNodes)
    {
        // The location fallback order per stream is the stream's own metadata, then the file's GPS
        // index start for that stream, then the file's metadata; streams with none are dropped.
        IEnumerable<(StreamInputNode streamNode, TimestampedGpsLocation? fileStreamGpsLocation)> streamLocations =
            streamNodes.Select(streamNode => (streamNode, streamNode.FileNode.GpsIndex?.GetStartLocation(streamNode.Stream)));

        IEnumerable<(StreamInputNode streamNode, GpsLocation? location)> gpsStreamLocations =
            streamLocations.Select(a => (a.streamNode, a.streamNode.NodeMetadata.GetLocationLatLong() ??
                                                       a.fileStreamGpsLocation ?? a.streamNode.FileNode.NodeMetadata.GetLocationLatLong()));

        IEnumerable<(StreamInputNode streamNode, GpsLocation? location)> nonNullGpsStreamLocations =
            gpsStreamLocations.Where(a => a.location is not null);

        // Streams whose locations compare equal share one pin: two video and one audio stream at
        // the same point give one MapGps with VideoCount 2, AudioCount 1 and a three-line
        // description.
        IEnumerable<IGrouping<GpsLocation?, StreamInputNode>> groupedStreams =
            nonNullGpsStreamLocations.GroupBy(a => a.location, a => a.streamNode);

        // The query is lazy, so it is evaluated when AddRange enumerates it.
        IEnumerable<MapGps> result = groupedStreams.Select(group =>
        {
            MapGps gps = new MapGps(group.Key, DefaultMapScale)
            {
                VideoCount = group.Count(x => x.Stream.IsVideo),
                AudioCount = group.Count(x => x.Stream.IsAudio),
                Description = GetMapGpsDescription(group)
            };

            return gps;
        });

        return result;
    }

    private static string GetMapGpsDescription(IEnumerable<StreamInputNode> streamNodes)
    {
        // One line per stream, formatted as file name, colon, stream name.
        return string.Join(Environment.NewLine, streamNodes.Select(x => $"{x.FileNode.Name}: {x.Name}"));
    }

    public void ApplyToNode(BaseInputNode value)
    {
        // Location is written only when a pin is selected, but address and name are always
        // written, null included.
        foreach (BaseInputNode node in value.GetSubNodes().OfType<BaseInputNode>())
        {
            GpsLocation? location = null;

            if (SelectedGpsData is not null)
            {
                location = SelectedGpsData.Location;
            }

            if (location is not null)
            {
                node.NodeMetadata.SetLocationLatLong(location);
            }

            node.NodeMetadata.SetLocationAddress(this.LocationAddress);

            node.NodeMetadata.SetLocationName(this.LocationName);
        }
    }

    /// <inheritdoc />
    partial void OnSelectedGpsDataChanged(MapGps? value)
    {
        // Pins are cleared on every change, so selecting a pin leaves the map without the other
        // pins until ResetLocation or LoadFromNode refills it.
        GpsLocations.Clear();

        if (value is not null)
        {
            // Counts and description cover all stored streams, not only those grouped under the
            // selected pin.
            MapGps? mapGps = value with
            {
                VideoCount = Streams.Count(x => x.Stream.IsVideo),
                AudioCount = Streams.Count(x => x.Stream.IsAudio),
                Description = GetMapGpsDescription(Streams)
            };

            SelectedGpsData = mapGps;
        }
    }

	/// <summary>
	/// GpsLocations is created here because it has no setter; Streams stays unset until
	/// LoadFromNode.
	/// </summary>
	public MapViewModel(IFeatureManager featureManager, ITimeZoneProvider timeZoneProvider)
	{
		this.featureManager = featureManager;
		this.timeZoneProvider = timeZoneProvider;
		GpsLocations = new ObservableCollection<MapGps>();
	}
}

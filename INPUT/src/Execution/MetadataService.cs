/*
 * Fills in metadata on input nodes on a background thread. It loads node data when metadata is
 * provided via the node, fetches file info from the index for idle file nodes with no streams,
 * generates image files for marker nodes, and reads EXIF data from the original file path. EXIF
 * read failures are logged and produce an empty ExifData. A GPS position found in the EXIF is
 * copied into the node metadata only when the node has no location yet.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using Microsoft.Extensions.Logging;
using Directory = MetadataExtractor.Directory;
using INPUT.Lib.Extensions;

namespace INPUT.Execution;

public class MetadataService : IMetadataService
{
    private readonly IIndexService _IndexService;
    private readonly IFileLoader _FileLoader;
    private readonly ILogger _Logger;

    public MetadataService(IIndexService indexService, IFileLoader fileLoader, ILogger<MetadataService> logger)
    {
        _IndexService = indexService
            ?? throw new ArgumentNullException(nameof(indexService));
        _FileLoader = fileLoader
            ?? throw new ArgumentNullException(nameof(fileLoader));
        _Logger = logger
            ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task LoadMetadataOnNode(BaseFileInputNode node, CancellationToken token = default)
    {
        // The token is passed to Task.Run and to the work itself, so it can cancel before the work
        // starts as well as during the loads.
        await Task.Run(() => LoadMetadataOnNodeImpl(node, token), token).ConfigureAwait(false);
    }

    /// <summary>
    /// Virtual so a subclass can change how EXIF is read. Any exception becomes an empty ExifData
    /// instead of failing the whole load.
    /// </summary>
    protected virtual ExifData ExtractExifData(string filePath)
    {
        try
        {
            return new ExifData(ImageMetadataReader.ReadMetadata(filePath));
        }
        catch (Exception ex)
        {
            _Logger.LogInformation(ex, "Failed to pull image metadata");

            return new ExifData([]);
        }
    }

    private async Task LoadMetadataOnNodeImpl(BaseFileInputNode node, CancellationToken token = default)
    {
        if (node.MetadataLoadStatus == MetadataLoadStatus.ProvidedViaNode)
        {
            await _FileLoader.LoadNodeData([node.GetData()], null, token);
        }

        // File info is fetched only when no streams exist, the node is inactive, and metadata is
        // absent or has no known seek mode.
        if (node is FileInputNode fileNode && !fileNode.Streams.Any() && !fileNode.IsActive && (fileNode.Metadata == null || fileNode.Metadata.SeekMode == SeekMode.Unknown))
        {
            fileNode.FileInfo = await _IndexService.GetFileInfo((Lib.Arguments.Interfaces.IInputNodeData)fileNode.GetData(), null, token);
        }

        if (node is MarkerInputNode markerNode)
        {
            await markerNode.GenerateImageFile(token);
        }

        if (node is FileInputNode videoNode)
        {
            if (node.OriginalFilePath is { } originalFilePath)
            {
                // Reads the file only when ExifData is unset. A failed read still stores an empty
                // ExifData, so later loads on the same node do not try again.
                if (videoNode.ExifData is not { })
                {
                    videoNode.ExifData = ExtractExifData(originalFilePath);

                    if (videoNode.ExifData?.GpsLocation is { } gpsLocation)
                    {
                       if (videoNode.NodeMetadata.GetLocationLatLong() is not { })
                           videoNode.NodeMetadata.SetLocationLatLong(gpsLocation);
                    }
                }
            }
        }
    }
}

public class ExifData
{
    public IReadOnlyList<Directory> Directories { get; }

    public bool Empty => Directories.Count == 0;

    public GpsLocation? GpsLocation { get; }

    public ExifData(IReadOnlyList<Directory> directories)
    {
        Directories = directories;

        // Only the first GPS directory is used. A zero coordinate counts as no location, which
        // leaves GpsLocation null.
        if (directories.OfType<GpsDirectory>().FirstOrDefault()?.GetGeoLocation() is { } geoLocation && !geoLocation.IsZero)
        {
            GpsLocation = new GpsLocation(geoLocation.Latitude, geoLocation.Longitude);
        }
    }
}

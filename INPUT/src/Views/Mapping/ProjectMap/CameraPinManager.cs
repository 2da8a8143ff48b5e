/*
 * Keeps one map graphic per camera view model in a graphics overlay, mirroring a watched
 * concurrent collection. The factory creates an instance and calls Watch, which subscribes to the
 * collection's change events and adds a graphic for each camera. After that, collection changes
 * add or remove graphics, and each camera's PropertyChanged updates its own graphic's position,
 * symbol or visibility. CameraGraphics is the camera-to-graphic map that every path reads or
 * edits, and selection changes restyle all graphics together.
 */
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using INPUT.Collections;
using INPUT.ViewModels.Mapping.ProjectMap;

namespace INPUT.Views.Mapping.ProjectMap;

public class CameraPinManager
{
    /// <summary>
    /// Attribute key under which each graphic stores its camera's Id, so a graphic on the overlay
    /// can be matched back to its camera.
    /// </summary>
    public const string IdFieldName = "Id";

    private CameraPinManager()
    {
    }

    /// <summary>
    /// Also records which cameras hold a PropertyChanged subscription, since adding or removing an
    /// entry goes with subscribing or unsubscribing.
    /// </summary>
    private ConcurrentDictionary<CameraViewModel, Graphic> CameraGraphics { get; } = new();
    private ConcurrentCollection<CameraViewModel>? WatchedCameras { get; set; }
    public GraphicsOverlay GraphicsOverlay { get; } = new();

    public bool IsClusteringEnabled
    {
        get => false;
        set { }
    }

    private async Task Watch(ConcurrentCollection<CameraViewModel>? cameras)
    {
        // Watching the collection already watched returns at once, so handlers are not attached
        // twice.
        if (cameras == WatchedCameras) return;

        if (WatchedCameras != null)
        {
            WatchedCameras.CollectionChanged -= CamerasCollectionChanged;
            await RemoveCamerasAsync(WatchedCameras).ConfigureAwait(false);
        }

        if (cameras != null)
        {
            cameras.CollectionChanged += CamerasCollectionChanged;
            await AddCamerasAsync(cameras).ConfigureAwait(false);
            WatchedCameras = cameras;
        }

        SyncSelectionVisuals();
    }

    private async Task AddCamerasAsync(IEnumerable<CameraViewModel> cameras)
    {
        foreach (var camera in cameras)
        {
            // A camera already mapped keeps its existing graphic, so duplicates in the input add
            // nothing.
            if (CameraGraphics.ContainsKey(camera)) continue;

            var symbol = CreateSymbol(camera);

            // A camera without GpsData gets a graphic with null geometry, which gains a point when
            // GpsData later changes.
            var graphic = new Graphic(camera.GpsData?.GetMapPoint(),
                new List<KeyValuePair<string, object?>> { new(IdFieldName, camera.Id) },
                symbol);

            CameraGraphics[camera] = graphic;

            // Removing the handler first leaves the camera subscribed exactly once, even if it was
            // subscribed before.
            camera.PropertyChanged -= CameraOnPropertyChanged;
            GraphicsOverlay.Graphics.Add(graphic);
            camera.PropertyChanged += CameraOnPropertyChanged;
        }

        await Task.Yield();
    }

    /// <summary>
    ///     Handles PropertyChanged event on a <see cref="CameraViewModel" /> object and applies graphic changes accordingly.
    /// </summary>
    /// <param name="sender"><see cref="CameraViewModel" /> sender</param>
    /// <param name="e">property change arguments</param>
    private void CameraOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not CameraViewModel camera ||
            !CameraGraphics.TryGetValue(camera, out var graphic)) return;

        // Properties not listed here are ignored.
        switch (e.PropertyName)
        {
            case nameof(CameraViewModel.GpsData):
                graphic.Geometry = camera.GpsData?.GetMapPoint();
                break;
            case nameof(CameraViewModel.Color):
                graphic.Symbol = CreateSymbol(camera);
                break;
            case nameof(CameraViewModel.Visible):
                graphic.IsVisible = camera.Visible;
                break;
            // All graphics are restyled here, not just this camera's.
            case nameof(CameraViewModel.IsSelected):
                SyncSelectionVisuals();
                break;
        }
    }

    private void SyncSelectionVisuals()
    {
        foreach (var (camera, graphic) in CameraGraphics)
        {
            graphic.Symbol = CreateSymbol(camera);
            // Selected cameras get ZIndex 1 and draw above unselected ones at 0.
            graphic.ZIndex = camera.IsSelected ? 1 : 0;
        }
    }

    public static async Task<CameraPinManager> CreateCameraPinManagerAsync(
        ConcurrentCollection<CameraViewModel> cameraCollection)
    {
        var pinManager = new CameraPinManager();
        await pinManager.Watch(cameraCollection).ConfigureAwait(false);
        return pinManager;
    }

    private async Task RemoveCamerasAsync(IEnumerable<CameraViewModel> cameras)
    {
        foreach (var camera in cameras)
        {
            // Cameras that were never added are skipped, so removing an unknown camera does
            // nothing.
            if (!CameraGraphics.TryRemove(camera, out var graphic)) continue;

            camera.PropertyChanged -= CameraOnPropertyChanged;
            GraphicsOverlay.Graphics.Remove(graphic);
        }

        await Task.Yield();
    }

    private async void CamerasCollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
    {
        // A Reset carries no item lists, so every mapped camera is removed, and the sender, if it
        // enumerates cameras, is added again in full.
        if (args.Action == NotifyCollectionChangedAction.Reset)
        {
            var camerasForDeletion = CameraGraphics.Keys.ToList();
            await RemoveCamerasAsync(camerasForDeletion).ConfigureAwait(false);

            if (sender is IEnumerable<CameraViewModel> cameras)
                await AddCamerasAsync(cameras).ConfigureAwait(false);
        }
        else
        {
            // For a Replace both lists may be set; old items are removed before new ones are
            // added, so a camera present in both ends up mapped.
            if (args.OldItems is { Count: > 0 })
                await RemoveCamerasAsync(args.OldItems.OfType<CameraViewModel>()).ConfigureAwait(false);

            if (args.NewItems is { Count: > 0 })
                await AddCamerasAsync(args.NewItems.OfType<CameraViewModel>()).ConfigureAwait(false);
        }

        SyncSelectionVisuals();
    }

    /// <summary>
    /// Called on add, on a Color change and on every selection sync, so the marker always follows
    /// both Color and IsSelected.
    /// </summary>
    private static MarkerSymbol CreateSymbol(CameraViewModel camera)
    {
        return camera.IsSelected
            ? BasicMap.DefaultSelectedSymbol(camera.Color)
            : BasicMap.DefaultSymbol(camera.Color);
    }
}

/*
 * Works out a global maximum pixel error for the camera match overlay on a background task and
 * stores it in GlobalPixelsMaxError, using the point pairs, distortion coefficients, the base
 * image and the overlay's measured points. It also has helpers for nearest-cluster distances, for
 * 8-neighbour pixel offsets and for loading the base or overlay image from an input node.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Converters;
using INPUT.Imaging;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using INPUT.Views.Mapping;
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel
    : ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    private async Task Update()
    {
        // Takes a snapshot of the pairs so the background task works on a fixed list.
        var pointPairs = this.PointPairs.ToList();
        // A user value wins over a measured one, and 0 is used when neither is set. For example,
        // user null and measured 0.02 gives k1 = 0.02.
        var k1 = this.UserK1Value ?? this.MeasuredK1Value ?? 0;
        var k2 = this.UserK2Value ?? this.MeasuredK2Value ?? 0;
        var overlaySize = this.OverlayImage?.Size();
        if (overlaySize is null)
            return;
        var baseImage = this.BaseImage;
        if (baseImage is null)
            return;
        var overlayPoints = this.MeasuredPointPairs.Select(x => x.OverlayImagePoint.ToPoint2d()).ToArray();
        // If this token is cancelled, the OperationCanceledException is caught and ignored below.
        var token = this._MarginOfErrorCancellationManager.GetNextToken();
        this.Start();
        try
        {
            // Runs only when no value is stored yet, so clearing the value makes the next Update
            // compute it again.
            if (!this.GlobalPixelsMaxError.HasValue)
            {
                this.GlobalPixelsMaxError = await Task.Run(
                    () => this.GetGlobalPixelsMaxError(pointPairs, k1, k2, overlaySize.Value, baseImage, overlayPoints),
                    token);
            }
        }
        catch (OperationCanceledException)
        {
            // Do Nothing
        }
        finally
        {
            // In finally, so Complete always pairs with Start, even after cancellation or an
            // error.
            this.Complete();
        }
    }

    /// <summary>
    /// Returns the smallest cluster distance. First throws if clusters is empty. Coordinates are
    /// cut to int, so 10.7 becomes 10.
    /// </summary>
    private static (PointPair pointPair, double distances) MeasureNearestCluster(List<Cluster> clusters, PointPair pointPair)
    {
        var distances = clusters.Select(
                cluster => new
                {
                    cluster = cluster,
                    distance = cluster.DistanceFrom(
#pragma warning disable CS0618 // Type or member is obsolete
                        (int)pointPair.BaseImagePoint.X,
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
                        (int)pointPair.BaseImagePoint.Y),
#pragma warning restore CS0618 // Type or member is obsolete
                })
           .OrderBy(a => a.distance)
           .Select(a => a.distance)
           .First();

        return (pointPair, distances);
    }

    /// <summary>
    /// Yields all eight neighbours, starting above and going counter-clockwise. Bounds are not
    /// checked, so row or column -1 can appear, and Color is not used.
    /// </summary>
    private static IEnumerable<(int Row, int Col)> EnumerateNeighbors((int Row, int Col, Vec3b Color) current)
    {
        yield return (current.Row - 1, current.Col);
        yield return (current.Row - 1, current.Col - 1);
        yield return (current.Row, current.Col - 1);
        yield return (current.Row + 1, current.Col - 1);
        yield return (current.Row + 1, current.Col);
        yield return (current.Row + 1, current.Col + 1);
        yield return (current.Row, current.Col + 1);
        yield return (current.Row - 1, current.Col + 1);
    }

    private async Task LoadBaseImage(BaseFileInputNode inputNode)
    {
        ArgumentNullException.ThrowIfNull(inputNode);
        // If there is no preview, the current image stays as it is.
        var nextImage = await this._BitmapService.GetPreviewForNode(inputNode);
        if (nextImage is not null)
            this.SetBaseImage(nextImage.ToMat());
    }

    private async Task LoadOverlayImage(BaseFileInputNode inputNode)
    {
        ArgumentNullException.ThrowIfNull(inputNode);
        var nextImage = await this._BitmapService.GetPreviewForNode(inputNode);
        if (nextImage is not null)
            this.SetOverlayImage(nextImage.ToMat());
    }
}

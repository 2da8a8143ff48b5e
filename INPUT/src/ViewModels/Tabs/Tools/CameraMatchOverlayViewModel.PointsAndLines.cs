/*
 * Works out which step of a camera-match workflow saved data has reached, checks that measured
 * lines all have lengths, redraws the base image with numbered points, and blends the aligned
 * image onto the base image within the crop region. Nested helper types hold the data these steps
 * use: brightness clusters, coloured polylines, measured lines that derive their own margins of
 * error, and base/overlay point pairs that compare by value. Both image methods start from the
 * unmodified original base image, so earlier drawing never builds up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using INPUT.Common;
using INPUT.Converters;
using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Lib;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Views.Diagram;
using OpenCvSharp;
using Telerik.Windows.Diagrams.Core;
using Point = System.Windows.Point;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : CommunityToolkit.Mvvm.ComponentModel.ObservableRecipient, IHandleKeyPress, IDiagramDataSource
{
    /// <summary>
    /// Checks run from the latest step back, and arrays that are null fail every pattern. For
    /// example, 3 base points and 5 overlay points give PickPoints, because both arrays must hold
    /// at least 4 points for Crop.
    /// </summary>
    internal static CameraMatchStep GetCurrentStep(CameraMatchData data)
    {
        if (data.BaseImagePoints is { Length: >= 4 } && data.OverlayImagePoints is { Length: >= 4 }) return CameraMatchStep.Crop;
        if (data.BaseImagePoints is [_, ..] && data.OverlayImagePoints is [_, ..]) return CameraMatchStep.PickPoints;

        if (data.DistortionLines is { Length: > 0 })
        {
            return CameraMatchStep.PickLines;
        }

        return CameraMatchStep.LoadData;
    }

    /// <summary>
    /// The null-conditional gives null when MeasuredLines is null, so the switch falls through to
    /// no error. It returns true only when there is no error.
    /// </summary>
    internal static bool PreventScannerResolutionMeasurements(CameraMatchData data, [NotNullWhen(false)] out string? error)
    {
        error = data.MeasuredLines?.Any(x => x.Length == null) switch
        {
            true => Resources.Error_MeasureAllLines,
            _ => null
        };

        return error == null;
    }

    private void ApplyLines(IEnumerable<PointPair> pointPairs)
    {
        // Drawing goes onto a clone, so each call starts from a clean original and marks from
        // earlier calls are dropped.
        var overlay = _OriginalBaseImage;
        if (overlay == null) return;

        var image = overlay.Clone();
        // The points from the pairs come before the current base points, so the numbering of
        // points still being picked carries on from the matched pairs.
        image.DrawNumberedPoints(
            pointPairs.Select(x => x.BaseImagePoint).Concat(CurrentBaseImagePoints),
            CurrentLineColor);
        BaseImage = image;
    }

    private Mat? GetCombinedImage()
    {
        var baseImage = _OriginalBaseImage;
        if (baseImage == null) return null;

        var alignedImage = AlignedImage;
        if (alignedImage == null) return null;

        // A null result here means the images could not be combined: one is missing or their sizes
        // differ.
        if (baseImage.Size() != alignedImage.Size()) return null;

        using var result = _ImageService.CombineImages(baseImage, alignedImage, CropRegion.ToOpenCvRect());
        return result.Success ? result.Result : null;
    }

    partial class Cluster
    {
        /// <summary>
        /// Brightness is the sum of the three channel bytes, from 0 to 765.
        /// </summary>
        private readonly List<(int Column, int Row, int Brightness)> _Points = new();
        public void Add((int Column, int Row, Vec3b Value) value)
        {
            _Points.Add((value.Column, value.Row, GetBrightness(value.Value)));
        }

        public double DistanceFrom(int column, int row)
        {
            // Only the brightest points count, and every point tied for brightest is kept. The
            // result is the farthest of them. For example, with brightest points (0,0) and (3,4)
            // and a query at (0,0), the result is 5. Max throws on an empty cluster.
            var brightest = _Points.Max(x => x.Brightness);
            return _Points
                .Where(x => x.Brightness == brightest)
                .Max(x => Math.Sqrt(Math.Pow(x.Column - column, 2) + Math.Pow(x.Row - row, 2)));
        }

        private static int GetBrightness(Vec3b vector)
        {
            return vector.Item0 + vector.Item1 + vector.Item2;
        }
    }

    public class Line : CommunityToolkit.Mvvm.ComponentModel.ObservableObject, IEnumerable<Point>
    {
        private Scalar _Color;

        public Line(IReadOnlyList<Point> points, Scalar color)
        {
            Points = points;
            Color = color;
        }

        public Scalar Color
        {
            get => _Color;
            set => SetProperty(ref _Color, value);
        }

        public IReadOnlyList<Point> Points { get; }

        public IEnumerator<Point> GetEnumerator()
        {
            return Points.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Converts each point in order for use with OpenCV.
        /// </summary>
        public IReadOnlyList<Point2d> ToPoint2D()
        {
            return this.Select(x => x.ToPoint2d()).ToList();
        }
    }

    public class MeasuredLine : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        private Scalar _Color;
        private PhysicalSize? _Length;
        private PhysicalSize? _ResolutionAccuracy;
        private PhysicalSize? _CalibrationAccuracy;

        public MeasuredLine(Point start, Point end, Scalar color)
        {
            Start = start;
            End = end;
            Color = color;
        }

        /// <summary>
        /// Only start, end and length come from the model. Both accuracies stay null until
        /// CalculateMarginOfError is called.
        /// </summary>
        public MeasuredLine(INPUT.Models.MeasuredLine measuredLine, Scalar color)
        {
            ArgumentNullException.ThrowIfNull(measuredLine);
            Start = measuredLine.Start;
            End = measuredLine.End;
            Length = measuredLine.Length;
            Color = color;
        }

        public Scalar Color { get => _Color; set => SetProperty(ref _Color, value); }

        public PhysicalSize? Length
        {
            get => _Length; 
            set
            {
                // Clearing the length also clears both accuracies, which depend on it. Setting a
                // new length does not recompute them.
                var changed = SetProperty(ref _Length, value);
                if (changed && value == null)
                {
                    ResolutionAccuracy = null;
                    CalibrationAccuracy = null;
                }                
            }
        }

        public PhysicalSize? ResolutionAccuracy
        {
            get => _ResolutionAccuracy;
            private set => SetProperty(ref _ResolutionAccuracy, value);
        }

        public PhysicalSize? CalibrationAccuracy
        {
            get => _CalibrationAccuracy;
            private set => SetProperty(ref _CalibrationAccuracy, value);
        }

        public Point Start { get; }

        public Point End { get; }

        public INPUT.Models.MeasuredLine ToModel()
        {
            return new INPUT.Models.MeasuredLine(Start, End, Length);
        }

        /// <summary>
        /// ResolutionAccuracy is the physical length per pixel of the line, and CalibrationAccuracy
        /// is that value times the maximum pixel error. For example, 10 mm over 200 px gives 0.05
        /// mm per pixel, and an error of 2 px gives 0.1 mm. If any input is missing, both values
        /// are cleared.
        /// </summary>
        public void CalculateMarginOfError(PhysicalSize scannerAccuracy, double? globalMaxPixelError)
        {
            if (scannerAccuracy != null)
            {
                if (globalMaxPixelError.HasValue)
                {
                    if (Length != null)
                    {
                        var lengthInPixels = (End - Start).Length;
                        ResolutionAccuracy = Length / (decimal)lengthInPixels;

                        // Converting infinity or NaN to decimal would throw, so the largest
                        // decimal value stands for an unbounded error.
                        if (double.IsInfinity(globalMaxPixelError.Value) || double.IsNaN(globalMaxPixelError.Value))
                        {
                            CalibrationAccuracy = new PhysicalSize(decimal.MaxValue, ResolutionAccuracy.Units);
                            return;
                        }

                        CalibrationAccuracy = ResolutionAccuracy * (decimal)globalMaxPixelError.Value;
                        return;
                    }
                }
            }

            CalibrationAccuracy = null;
            ResolutionAccuracy = null;
        }
    }

    public class PointPair : IEquatable<PointPair>
    {
        public PointPair(Point baseImagePoint, Point overlayImagePoint)
        {
            BaseImagePoint = baseImagePoint;
            OverlayImagePoint = overlayImagePoint;
        }

        public Point BaseImagePoint { get; }

        public Point OverlayImagePoint { get; }

        /// <summary>
        /// Two pairs are equal when both their base points and their overlay points are equal.
        /// </summary>
        public bool Equals(PointPair? other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return BaseImagePoint.Equals(other.BaseImagePoint) && OverlayImagePoint.Equals(other.OverlayImagePoint);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check stops a subclass instance from comparing equal to a plain
            // PointPair.
            return obj.GetType() == GetType() && Equals((PointPair)obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 before the XOR gives different hashes when the base and overlay
            // points are swapped.
            return (BaseImagePoint.GetHashCode() * 397) ^ OverlayImagePoint.GetHashCode();
        }
    }
}

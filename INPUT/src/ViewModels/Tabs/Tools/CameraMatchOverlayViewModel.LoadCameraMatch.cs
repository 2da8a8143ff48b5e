/*
 * Loads the state of the camera-match overlay from three sources: distortion coefficients K1 and
 * K2 fitted on a background task from the user's distortion lines, a saved camera match read from
 * a JSON file, and an overlay image picked from disk and registered as an input node. The first
 * two paths wrap their work in Start() and Complete(), and restore or recompute the measured
 * values that the other steps display.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Nodes;

using Microsoft.Extensions.Logging;

using OpenCvSharp;
using OpenCvSharp.Extensions;

using Telerik.Windows.Diagrams.Core;

using Window = System.Windows.Window;
using Rect = System.Windows.Rect;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, INPUT.Views.Diagram.IDiagramDataSource, System.ComponentModel.INotifyPropertyChanged
{
     private async void CalculateUndistortedImage()
     {
          // A fresh token is taken per call; if it is cancelled, Task.Run or the check after the
          // await throws OperationCanceledException, which is swallowed so this run writes no
          // results.
          var cancelToken = _CalculateDistortionCancellationManager.GetNextToken();

          ClearMarginOfErrorData();
          Start();

          try
          {
               // The exchange hands the old image to exactly one caller, so it is disposed once
               // even when calls overlap.
               var o = System.Threading.Interlocked.Exchange(ref _OriginalUndistortedImage, null);

               o?.Dispose();

               UndistortedImage = null;
               AlignedImage     = null;

               // With no lines there is nothing to fit, so the measured coefficients are cleared
               // rather than left stale; the finally block still calls Complete().
               if (!DistortionLines.Any())
               {
                    MeasuredK1Value = null;
                    MeasuredK2Value = null;
                    return;
               }

               // Both images are read into locals, so the background lambda works on the
               // references captured here.
               var (o1, baseImage) = (_OriginalOverlayImage, _OriginalBaseImage);

               if (o1 is null || baseImage is null)
               {
                    MeasuredK1Value = null;
                    MeasuredK2Value = null;
                    return;
               }

               // The lines are copied to a list on the calling thread, so the background work
               // never enumerates the live collection.
               var lines = DistortionLines
                          .Select(x => x.ToPoint2D())
                          .ToList();

               // K1 and K2
               var res = await Task.Run(
                              () =>
                              {
                                   var overlay = o1;

                                   var kv = UndistortedImageMarginOfErrorExtensions.EvaluateParameters(lines, overlay);

                                   return kv;
                              },
                              cancelToken);

               // After the await, a cancelled run stops here instead of overwriting the values of
               // a newer run.
               cancelToken.ThrowIfCancellationRequested();

               var (k1, k2) = res;

               // A NaN coefficient leaves the previous measured value in place; for example (0.12,
               // NaN) updates only K1.
               if (!double.IsNaN(k1))
               {
                    MeasuredK1Value = k1;
               }

               if (!double.IsNaN(k2))
               {
                    MeasuredK2Value = k2;
               }

          }
          catch (OperationCanceledException)
          {
          }
          finally
          {
               Complete();
          }
     }

     /// <summary>
     /// Loads a saved camera match JSON file and restores its state.
     /// </summary>
     public async Task LoadCameraMatchAsync()
     {
          // A null result means the user closed the file dialog, so nothing changes.
          var result = _DialogService.GetFileFromUser(new DialogData("camera_match.json"));
          if (result is null)
          {
               return;
          }

          // The loaded data is disposed when the method returns, after its fields have been copied
          // out below.
          using var data = await _DataManager.LoadCameraMatch(result);

          if (data is null)
          {
               return;
          }

          // Validation runs before Start(), so a corrupt file leaves the current state untouched.
          if (!IsCameraMatchDataValid(data, out var msg))
          {
               _Logger.LogError("Camera match data is corrupt, aborting: {msg}", msg);

               await _DialogService.ShowMessageAsync(
                                                     _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                                                     _StringLocalizer.GetString(LocalizationKey.CameraMatchOverlay_CorruptFileMessage))
                                   .ConfigureAwait(false);

               return;
          }

          // The step index is computed from the data first but applied last, once every collection
          // and value has been restored.
          var stepIndex = GetStepIndex(data);

          Start();

          SetOverlayImage(data.OverlayImage);
          SetBaseImage(data.BaseImage);

          PointPairs.Clear();
          // Pairs are restored only when both point arrays are non-empty and equal in length; 4
          // base points with 3 overlay points restores none.
          if (data is
              {
                  BaseImagePoints: { Length: > 0 } bp,
                  OverlayImagePoints: { Length: > 0 } op
              } &&
              bp.Length == op.Length)
          {
               foreach (var pair in bp.Zip(op, (b, o) => new PointPair(b, o)))
               {
                    PointPairs.Add(pair);
               }
          }

          DistortionLines.Clear();
          if (data.DistortionLines is not null)
          {
               foreach (var points in data.DistortionLines)
               {
                    // The colour is chosen from the current count, so the first line gets index 0,
                    // the second index 1, and so on.
                    DistortionLines.Add(new Line(points, GetLineColor(DistortionLines.Count)));
               }
          }

          CropRegion = data.CropRegion ?? Rect.Empty;
          UserK1Value = data.UserK1;
          UserK2Value = data.UserK2;
          UserCenterX = data.UserCenterX;
          UserCenterY = data.UserCenterY;
          MeasuredK1Value = data.MeasuredK1;
          MeasuredK2Value = data.MeasuredK2;

          MeasuredPointPairs.Clear();
          // Measured pairs follow the same rule: opTemp holds the base length, which must match
          // the overlay length.
          if (data.BaseImageMeasuredPoints?.Length is > 0 and var opTemp
              && opTemp == data.OverlayImageMeasuredPoints?.Length)
          {
               foreach (var pair in data.BaseImageMeasuredPoints.Zip(
                             data.OverlayImageMeasuredPoints,
                             (b, o) => new PointPair(b, o)))
               {
                    MeasuredPointPairs.Add(pair);
               }
          }

          MeasuredLines.Clear();
          if (data.MeasuredLines is not null)
          {
               foreach (var ml in data.MeasuredLines)
               {
                    MeasuredLines.Add(
                         new MeasuredLine(ml, GetLineColor(MeasuredLines.Count)));
               }
          }

          ScannerAccuracy = data.ScannerAccuracy;
          GlobalPixelsMaxError = data.GlobalPixelsMaxError;

          CurrentStepIndex = stepIndex;
          Complete();
     }

     /// <summary>
     /// Loads an overlay image from a file chosen by the user and, if the file is not yet
     /// listed, adds it as an input node and loads the overlay from that node.
     /// </summary>
     public async Task LoadCameraOverlayImageFromFileAsync()
     {
          // The loaded Mat is disposed right after SetOverlayImage returns.
          if (_DialogService.TryLoadImage(out var mat, out var fileInfo, DialogData.AllFiles))
          {
               using (mat)
               {
                    SetOverlayImage(mat);
               }
          }

          // Files are matched by Name only, so a file that is already listed is not added again.
          if (fileInfo is null
              || _FileList.GetAllInputNodes().FirstOrDefault(x => x.Name == fileInfo.Name) is not null)
          {
               return;
          }

          _FileList.AddInputFiles([fileInfo]);
          // The list is queried again after adding, and the load goes on only if the new entry is
          // a FileInputNode.
          var node = _FileList
                    .GetAllInputNodes()
                    .FirstOrDefault(x => x.Name == fileInfo.Name)
                    as FileInputNode;

          if (node is null)
          {
               return;
          }

          await LoadOverlayImageFromNode(node).ConfigureAwait(false);
     }
}

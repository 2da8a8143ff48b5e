/*
 * Shows video frames on a lightboard and reads LED states from them. UpdateDetectionImageAsync
 * builds a detection image for the input node and then runs UpdateLedsAsync, which finds the LED
 * grid inside CropRegion and stores it in LightFrames. Each frame passed to SetFrame is converted
 * to an image, aligned to the detection image if AlignImages is set, and checked for LED states
 * before a frozen preview is published. Each pipeline takes a fresh token from its own
 * cancellation source on every run. Frame stepping is limited by the subclip's in and out frames,
 * or otherwise by the file's frame count.
 */
using System.Buffers;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Extensions;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Dialogs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using Microsoft.Extensions.Configuration.UserSecrets;
using INPUT.Lib.Models;
using INPUT.Views.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.InteropServices;
using INPUT.Ffmpeg;
using OpenCvSharp.WpfExtensions;

namespace INPUT.ViewModels.VfrLightboard;

public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
{
    #region Constructor Methods

    /// <summary>
    /// The range comes from the InputNode property. A subclip gives its in and out indexes.
    /// Otherwise it spans the current stream, e.g. 100 frames gives (0, 99). With no index or no
    /// frame yet it is (0, int.MaxValue).
    /// </summary>
    private (int Min, int Max) GetMinMaxIndexForNode(INode inputNode)
    {
        switch (InputNode)
        {
            case ISubclipNode { Subclip: { } subclip }:
            {
                return (subclip.InFrame.Index, subclip.OutFrame.Index);
            }
            default:
            {
                switch (CurrentFile?.Index, LightFrames.Frame)
                {
                    case ({ } index, { } frame):
                    {
                        return (0, index.GetFrameCount(frame.StreamIndex) - 1);
                    }
                    default:
                    {
                        return (0, int.MaxValue);
                    }
                }
            }
        }
    }

    #endregion

    #region Properties

    public Rect CropRegion
    {
        get => _CropRegion;
        set
        {
            if (SetProperty(ref _CropRegion, value))
            {
                // Every crop change starts a full reload of lights. Only the latest task is kept
                // in the field; earlier runs are not awaited, and UpdateLedsAsync cancels them.
                _UpdateLedsTask = UpdateLedsAsync();
            }
        }
    }

    /// <summary>
    /// The collection is created on first read from BoardVersion, so this getter never returns
    /// null.
    /// </summary>
    public VfrFrameCollection LightFrames
    {
        get
        {
            return _LightFrames ??= (_LightFrames = new VfrFrameCollection(BoardVersion));
        }
        private set => SetProperty(ref _LightFrames, value);
    }

    public int FrameIntervalMinimum
    {
        get => _FrameIntervalMinimum;
        set => SetProperty(ref _FrameIntervalMinimum, value);
    }

    public int FrameIntervalMaximum
    {
        get => _FrameIntervalMaximum;
        set => SetProperty(ref _FrameIntervalMaximum, value);
    }

    #endregion

    #region Validation

    /// <summary>
    /// True when any validation error is stored.
    /// </summary>
    public bool HasErrors => _ValidationErrors.Any();

    #endregion

    #region Loading

    /// <summary>
    /// A counter rather than a flag, so overlapping runs can each set and clear it. With two runs
    /// in progress the count is 2, and after one finishes it stays true at 1.
    /// </summary>
    public bool IsLoading
    {
        get => _IsLoadingCount > 0;
        private set
        {
            // Interlocked keeps the count correct when runs finish on different thread pool
            // threads.
            Interlocked.Add(ref _IsLoadingCount, value ? 1 : -1);
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    public override async Task LoadFromNode(IInputNode node, CancellationToken token)
        => await base.LoadFromNode(node, token);

    protected override async Task<VideoFileInfo?> LoadNodeData(IInputNodeData nodeData, CancellationToken token)
    {
        return await base.LoadNodeData(nodeData, token);
    }

    /// <summary>
    /// A missing file and a failed load take no further action here.
    /// </summary>
    protected override Task OnFileNotFound(string filePath, CancellationToken token) => Task.CompletedTask;

    protected override Task OnLoadFailed(CancellationToken token) => Task.CompletedTask;

    #endregion

    #region Loading Data

    private async Task UpdateDetectionImageAsync()
    {
        // The detection image is the minimum and maximum over the node's frames; the LEDs are
        // found in it, so a new image is followed by a new LED search.
        if (InputNode is not { } node)
        {
            return;
        }

        // The token comes from a source used only for detection previews, so detection runs are
        // separate from LED updates.
        var token = _DetectionPreviewCancellation.GetNextToken();
        // The callback writes each reported value into LoadingProgress.
        var progress = new Progress<double>(value => LoadingProgress.Value = value);
        LedPreview = await _LedDetection.GenerateDetectionPreview(
            new LedPreviewRequest(node) { AlignImages = AlignImages }, progress, token).ConfigureAwait(false);

        // Stored in the same field that CropRegion uses, so the field holds the latest LED update
        // from either trigger.
        _UpdateLedsTask = UpdateLedsAsync();
        await _UpdateLedsTask.ConfigureAwait(false);
    }

    private async Task UpdateLedsAsync()
    {
        var token = _LedUpdateCancellation.GetNextToken();

        // Without a detection image or with a crop of no area, no LEDs are searched and the
        // interval collapses to zero.
        if (LedPreview is not { } preview || CropRegion.IsEmpty || CropRegion.Width <= 0 || CropRegion.Height <= 0)
        {
            FrameIntervalMinimum = 0;
            FrameIntervalMaximum = 0;
            return;
        }

        // Set only after the early return above, so an empty crop never changes the count.
        IsLoading = true;
        try
        {
            var grid = await _LedDetection.DetectLeds(new LedDetectionRequest(preview, CropRegion), token).ConfigureAwait(false);
            // A run superseded during detection stops here without replacing the grid set by a
            // newer run.
            token.ThrowIfCancellationRequested();
            // The grid is assigned on the dispatcher thread, since ConfigureAwait(false) may have
            // left this method on a thread pool thread.
            await _Dispatcher.InvokeAsync(() => LightFrames.Lightboard = grid).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation returns early, so only the newest run sets the frame interval below.
            return;
        }
        catch (Exception e)
        {
            Logger.Warn(e, "Caught unexpected exception detecting LEDs");
            await ShowErrorDialog(e.Message).ConfigureAwait(false);
            return;
        }
        finally
        {
            IsLoading = false;
        }

        (FrameIntervalMinimum, FrameIntervalMaximum) = GetMinMaxIndexForNode(InputNode);
    }

    #endregion

    #region Frame Control

    private async Task SetFrame(AvFrameWrapper wrapper, CancellationToken token)
    {
        if (wrapper is null)
        {
            return;
        }

        // The scaler is disposed when the method returns, after the frame has been converted to a
        // Mat.
        using var scaler = new Norderio.Ffmpeg.Swscale.SwsContextCache();
        var image = scaler.ToMat(wrapper.Frame);
        // With alignment on, the frame is matched to the detection image before lights are read.
        if (AlignImages && LedPreview is { } alignTo)
        {
            var aligned = await _LedDetection.Align(image, alignTo).ConfigureAwait(false);
            // The unaligned image is disposed here, so the using block below disposes only the
            // image that is still in use.
            image.Dispose();
            image = aligned;
        }

        using (image)
        {
            // Checked after the awaited alignment and before any visible state changes, so a
            // superseded frame leaves no trace.
            token.ThrowIfCancellationRequested();
            LightFrames.Frame = wrapper.GetFrame();
            // Step availability depends on the current frame, so the command is refreshed as soon
            // as the frame changes.
            await StepFrameCommand.DispatchCanExecuteChangedAsync(_Dispatcher).ConfigureAwait(false);

            if (LedPreview is { } preview && !CropRegion.IsEmpty)
            {
                await _LedDetection.DetectLedStates(new LedStateDetectionRequest(
                    LightFrames.Lightboard, image, preview, CropRegion, LightFrames.Lights)).ConfigureAwait(false);
            }

            var framePreview = image.ToBitmapSource();
            // Frozen so the bitmap, built off the UI thread, can be bound by the view.
            framePreview.Freeze();
            FramePreview = framePreview;
        }
    }

    private bool CanStepFrame(FrameStep direction)
    {
        switch (LightFrames.Frame)
        {
            case { } frame:
            {
                switch (InputNode)
                {
                    case ISubclipNode { Subclip: { } subclip }:
                    {
                        return direction switch
                        {
                            FrameStep.Backward => Frame.Compare(frame, subclip.InFrame) > 0,
                            FrameStep.Forward => Frame.Compare(frame, subclip.OutFrame) < 0,
                            _ => false
                        };
                    }
                    default:
                    {
                        // If the file or its index is null, the lifted comparison is false and
                        // stepping forward is blocked. With 100 frames, index 98 can step forward
                        // (99 < 100) but index 99 cannot.
                        return direction switch
                        {
                            FrameStep.Backward => frame.Index > 0,
                            FrameStep.Forward => (frame.Index + 1) < CurrentFile?.Index?.GetFrameCount(frame.StreamIndex),
                            _ => false
                        };
                    }
                }
            }
            default:
            {
                return false;
            }
        }
    }

    private Task ShowErrorDialog(string message)
    {
        // The title is a localized resource and the message is shown as given.
        return _DialogService.ShowMessageAsync(_StringLocalizer.GetString(INPUT.Properties.LocalizationKey.Dialog_ErrorTitle_Text), message);
    }

    #endregion
}

using System.Buffers;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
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

namespace INPUT.ViewModels.VfrLightboard;

public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
{
    #region Constructor Methods

    private (int Min, int Max) GetMinMaxIndexForNode(INode inputNode)
    {
        switch (InputNode)
        {
            case ISubclipNode { Subclip: { } subclip }:
            {
                // For a subclip, the range runs from its in frame's index to its out frame's
                // index.
                return (subclip.InFrame.Index, subclip.OutFrame.Index);
            }
            default:
            {
                switch (CurrentFile?.Index, LightFrames.Frame)
                {
                    case ({ } index, { } frame):
                    {
                        // The whole-file range is inclusive, so the last index is the count minus
                        // one. For example, 300 frames give 0..299.
                        return (0, index.GetFrameCount(frame.StreamIndex) - 1);
                    }
                    default:
                    {
                        // Without a file index or a current frame, the upper bound is left open.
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
                // in the field, and earlier runs are not awaited or cancelled here.
                _UpdateLedsTask = UpdateLedsAsync();
            }
        }
    }

    public VfrFrameCollection LightFrames
    {
        get
        {
            // The collection is created once, on first access, with the BoardVersion current at
            // that moment. A version loaded later does not change an existing collection.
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

    public bool HasErrors => _ValidationErrors.Any();

    #endregion

    #region Loading

    public bool IsLoading
    {
        get => _IsLoadingCount > 0;
        private set
        {
            // IsLoading is a counter, not a flag. Setting true adds one and setting false removes
            // one, so overlapping loads keep it true until the last one ends. Interlocked keeps
            // concurrent updates from losing counts.
            Interlocked.Add(ref _IsLoadingCount, value ? 1 : -1);
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    public override async Task LoadFromNode(IInputNode node, CancellationToken token)
        => await base.LoadFromNode(node, token);

    protected override async Task<VideoFileInfo?> LoadNodeData(IInputNodeData nodeData, CancellationToken token)
    {
        var info = await base.LoadNodeData(nodeData, token);

        // The board version comes from the node's stored model when one is present; otherwise the
        // current value is kept.
        if (await nodeData.GetModel(ProjectedLightNode.Version) is { } soValue)
        {
            BoardVersion = soValue.Version;
        }

        return info;
    }

    protected override Task OnFileNotFound(string filePath, CancellationToken token) => Task.CompletedTask;

    protected override Task OnLoadFailed(CancellationToken token) => Task.CompletedTask;

    #endregion

    #region Loading Data

    private async Task UpdateDetectionImageAsync()
    {
        switch (await ActiveMediaClip?.GetCurrentFrameAsync())
        {
            case { } wrapper:
            {
                var cropRegion = CropRegion.CopyCoordinates<Int32Rect>();

                // A crop that rounds to zero area has nothing to read, so detection is skipped.
                if (!cropRegion.HasArea)
                {
                    return;
                }

                var frameVfrLights = DetectVfrLightsFromFrame(BoardVersion, wrapper, cropRegion);

                // A failed or empty detection leaves the current frame's lights as they were,
                // rather than clearing them.
                if (frameVfrLights is null || !frameVfrLights.Any())
                {
                    return;
                }

                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    LightFrames.Frame?.Lights.Clear();
                    LightFrames.Frame?.Lights.AddRange(frameVfrLights);
                });
                break;
            }
        }
    }

    private async Task UpdateLedsAsync()
    {
        var regionVfrLights = new List<VfrLight>()
        {
        };

        CancellationTokenSource source = new();
        var track = ActiveMediaClip;

        var indexStart = 0;
        ActiveMediaClip?.CalculateLength();
        // When there is no active clip, the end index falls back to 0.
        var indexEnd = (int?) ActiveMediaClip?.Length ?? 0;
        await UpdateDetectionImageAsync();

        LightFrames.Clear();

        switch (track)
        {
            case { } t:
            {
                // A crop with no area removes any crop from the view and collapses the interval to
                // zero, so no frames are read.
                if (!CropRegion.HasArea)
                {
                    if (t is FrameSequenceClipControl frameClip)
                    {
                        await frameClip.SetCropAsync(null);
                    }
                    else if (t.Element is VideoView view)
                    {
                        view.Viewbox = null;
                    }

                    indexEnd = 0;
                    FrameIntervalMinimum = 0;
                }
                else
                {
                    source.Token.ThrowIfCancellationRequested();

                    if (t is FrameSequenceClipControl frameClip)
                    {
                        await frameClip.SetCropAsync(CropRegion);
                    }
                    else if (t.Element is VideoView view)
                    {
                        view.Viewbox = CropRegion.CopyCoordinates<Rectangle>();
                    }

                    IsLoading = true;

                    await using var stream = new MemoryStream();
                    var progress = new Progress<AvProgress>(progress =>
                    {
                        // The same stream is shared with the ffmpeg write, so each progress report
                        // rewinds it and parses the partial output from the start.
                        stream.Position = 0;
                        progress.Update(stream);

                        var ffmpegSource = new FfmpegSharedMemorySource(stream);

                        // LightFrames is shown by the view, so it is replaced on the UI thread.
                        // Reports that arrive after cancellation are dropped.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (source.IsCancellationRequested)
                            {
                                return;
                            }

                            LightFrames.Clear();
                            LightFrames.Add(ffmpegSource.AvFrames);
                        });
                    });

                    try
                    {
                        await Task.Run(async () =>
                            await t.Node.GetFileAsync(stream, StreamTypeExtensionMethods.VideoStream, SampleMethod.Timecode, progress), source.Token);
                        // Rewind after the write finishes, so the final parse reads the whole
                        // output and not from the end.
                        stream.Position = 0;

                        var ffmpegSource = new FfmpegSharedMemorySource(stream);
                        ffmpegSource.LoadAvFrameMetadata();

                        // Only frames whose data can be parsed become lights. The rest are
                        // skipped, not reported.
                        regionVfrLights = ffmpegSource.AvFrames!.Where(x => x.CanParseData).Select(x => x.ToVfrLight(BoardVersion)).ToList();
                    }
                    catch (Exception e)
                    {
                        await ShowErrorDialog(e.Message);

                        AppContextHelper.Context.GetRequiredService<ILogger<VfrLightboardViewModel>>()
                            .LogWarning(source.IsCancellationRequested
                                ? "Cancelled task of type {Type}"
                                : "Caught unexpected exception loading metadata for {Type}", GetType().Name);
                    }
                    finally
                    {
                        IsLoading = false;
                    }

                    // If nothing readable came back, return here. The interval bounds and boundary
                    // frames stay unchanged, and LightFrames stays cleared or holds only the
                    // progress output.
                    if (!regionVfrLights.Any())
                    {
                        return;
                    }

                    (indexStart, indexEnd) = GetMinMaxIndexForNode(InputNode);
                }

                break;
            }
        }

        FrameIntervalMinimum = indexStart;
        FrameIntervalMaximum = indexEnd;

        if (LightFrames.Frame is { } frame && ActiveMediaClip?.File?.Index is { } index)
        {
            frame.Lights.AddRange(regionVfrLights);
            frame.LightsLoaded = true;

            var firstFrame = index.GetFrame(frame.Stream, indexStart)!;
            var lastFrame = index.GetFrame(frame.Stream, indexEnd)!;

            // Frames at the start and end of the interval are added as already loaded, so the
            // range edges are present in the list.
            LightFrames.AddRange([new VfrFrame(BoardVersion)
            {
                Frame = firstFrame,
                LightsLoaded = true
            }, new VfrFrame(BoardVersion)
            {
                Frame = lastFrame,
                LightsLoaded = true
            }]);

            // After loading, move to the current frame so the view and stepping state match the
            // new lights.
            await LightboardStep(frame.Index);
        }
    }

    #endregion

    #region Frame Control

    private async Task SetFrame(AvFrameWrapper wrapper, CancellationToken token)
    {
        switch (ActiveMediaClip)
        {
            case { } track:
            {
                var element = track.Element;

                if (element is not SimpleMediaViewElement)
                {
                    switch (await ActiveMediaClip?.GetCurrentFrameAsync())
                    {
                        case { } frame:
                        {
                            element.Source = new BitmapImage(frame.ToUri());
                            ActiveMediaClip!.Mask ??= new VideoMask();
                            ActiveMediaClip.Position = wrapper;

                            // The track is widened only when the element is measured (not NaN or
                            // zero) and is more than 5 units wider. This avoids resizing on small
                            // layout differences.
                            if (!element.ActualWidth.IsNaN() && Math.Abs(element.ActualWidth) > 0 && (element.ActualWidth - track.Width) > 5)
                            {
                                 track.Width = element.ActualWidth;
                            }

                            break;
                        }
                    }
                }

                break;
            }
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
                        // Inside a subclip, stepping stops at its in and out frames as ordered by
                        // Frame.Compare.
                        return direction switch
                        {
                            FrameStep.Backward => Frame.Compare(frame, subclip.InFrame) > 0,
                            FrameStep.Forward => Frame.Compare(frame, subclip.OutFrame) < 0,
                            _ => false
                        };
                    }
                    default:
                    {
                        // For a whole file, forward is allowed only while the next index is below
                        // the frame count. When the count is unknown, the comparison with null is
                        // false, so forward is disabled.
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
        return _DialogService.ShowMessageAsync(_StringLocalizer.GetString(INPUT.Properties.LocalizationKey.Dialog_ErrorTitle_Text), message);
    }

    #endregion
}

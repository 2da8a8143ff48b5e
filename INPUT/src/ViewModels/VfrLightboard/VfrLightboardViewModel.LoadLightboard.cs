/*
 * Loads a saved lightboard project picked by the user, attaches newly added input nodes, and picks
 * a file's starting frame and default crop. The loader rebuilds the input node, wrapping it as a
 * subclip when the save has one, then restores the crop region, light positions, active interval
 * lights and captured frames. Both the loader and OnAddInputNode set InputNode before calling
 * LoadFromNode. SetInitialCropAndFrame initializes the frame stepper before fetching a frame, then
 * sets CropRegion and hands the frame to SetFrame. The _IsLightboardLoading semaphore serializes
 * loads, and IsProjectBusy is true while one runs.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using System;
using System.Buffers;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace INPUT.ViewModels.VfrLightboard
{
    public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private async Task LoadLightboardAsync()
        {
            // The semaphore is taken before the try, so the finally block releases only a slot
            // that was actually acquired.
            await _IsLightboardLoading.WaitAsync();
            ProgressBarText = _StringLocalizer.GetString(LocalizationKey.VfrLightboard_ProjectBusy_Loading_Text);
            IsProjectBusy = true;

            try
            {
                FileInfo file = _DialogService.GetFileFromUser(DialogData.Lightboard);

                // When no file is returned, the only effect is that the busy state is switched on
                // and off.
                if (file is not null)
                {
                    Logger.Info($"Attempting to load Lightboard save from {file.FullName}");
                    var result = await _LightboardProjectService.LoadAsync(file);

                    var node = new FileInputNode(result.FilePath, _StringLocalizer, Messenger);
                    InputNode = node;

                    Logger.Info($"Loading node data from {result.FilePath}");
                    // Node data is loaded before the subclip check, which then reads node.FileInfo
                    // and node.Metadata.
                    await _FileLoader.LoadNodeData(new INodeData[] { InputNode.GetData() }, FileLoaderSettings.Default, CancellationToken.None);

                    if (result.Subclip is not null)
                    {
                        Logger.Info($"Setting Subclip from {result.FilePath}");
                        // If the node has no FileInfo, one is built from its metadata, or from an
                        // empty FfmpegMetadata holding only the file name.
                        var subclip = new SubclipInputNode(
                            subclip: result.Subclip,
                            fileInfo: node.FileInfo
                                      ?? new VideoFileInfo(node.Metadata ?? new FfmpegMetadata() { Format = new() { FileName = result.FilePath } }, null),
                            stringLocalizer: _StringLocalizer,
                            messenger: Messenger
                        )
                        {
                            FilePath = result.FilePath,
                        };

                        // Reassigning node means LoadFromNode below works on the subclip rather
                        // than the plain file node.
                        node = subclip;

                        InputNode = node;
                    }

                    await LoadFromNode(node);

                    Logger.Info("Use saved Lightboard configuration.");
                    CropRegion = result.CropRegion;

                    LightFrames.Lightboard = result.LightLocations;

                    // Only interval lights with IsOn set are passed to ShowCurrentVfrLight.
                    result.IntervalLights
                        .Where(loadLight => loadLight.IsOn)
                        .ForEach(
                            light => ShowCurrentVfrLight(light)
                        );

                    Logger.Info("Loading saved Lightboard frames.");
                    LightFrames.LoadFrames(result.Frames);
                    // _LoadResult is set only after every earlier step succeeds, so an exception
                    // leaves the previous result in place.
                    _LoadResult = result;
                    Logger.Info($"Finished loading Lightboard save from {file.FullName}");
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and shown as a localized message instead of propagating.
                // Values assigned before the failure, such as InputNode, are kept.
                Logger.Error(e, $"Could not load the Lightboard from the given file.");

                await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.VfrLightboard_LoadProjectFailed_Title),
                    _StringLocalizer.GetString(LocalizationKey.VfrLightboard_LoadProjectFailed_Text));
            }
            finally
            {
                _IsLightboardLoading.Release();
                IsProjectBusy = false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private async Task<bool> SetInitialCropAndFrame(VideoFileInfo currentFile, CancellationToken token)
        {
            // Picks the video stream with the lowest index. For example, with an audio stream at 0
            // and video streams at 2 and 1, the result is 1.
            int? firstVideoIndex = currentFile.Metadata.Streams?
                .Where(x => x.IsVideo)
                .OrderBy(x => x.Index)
                .FirstOrDefault()?
                .Index;

            int streamIndex = firstVideoIndex ?? -1;

            // Returns false without changing the crop when there is no video stream or no source
            // path.
            if (streamIndex < 0 || string.IsNullOrEmpty(currentFile.SourceFilePath))
            {
                return false;
            }

            _FrameStepper.Initialize(currentFile);

            // A subclip's InFrame takes priority over the index's first frame. If neither is
            // available, a default frame at Pts 0 and byte 0 is built below.
            Frame frame = InputNode is ISubclipNode subclipNode && subclipNode.Subclip is not null
                ? subclipNode.Subclip.InFrame
                : currentFile.Index != null
                    ? await currentFile.Index.GetFirstFrame(streamIndex).ConfigureAwait(false)
                    : null;

            frame ??= new Frame()
            {
                StreamIndex = streamIndex,
                Pts = 0,
                BytePosition = 0,
            };

            // The decoded frame's size sets the crop. A 1920x1080 frame gives a 1900x1060
            // rectangle at (10,10), and a null frame gives Rect.Empty.
            AvFrameWrapper detFrame = await _FrameStepper.GetFrame(currentFile, frame, token);

            // set default crop region inset from the frame edges
            CropRegion = detFrame is not null
                ? new Rect(10, 10, detFrame.PixelWidth - 20, detFrame.PixelHeight - 20)
                : Rect.Empty;

            await SetFrame(detFrame, token).ConfigureAwait(false);

            // Success depends on whether SetFrame left a frame in LightFrames, not on detFrame
            // alone.
            return LightFrames.Frame is not null;
        }

        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private async Task OnAddInputNode(IInputNode node, CancellationToken token)
        {
            try
            {
                // The ArgumentNullException is not caught here, because only cancellation is
                // swallowed.
                if (node is null) throw new ArgumentNullException(nameof(node));
                InputNode = node;

                await LoadFromNode(node, token).ConfigureAwait(false);

                // The detection image is refreshed only after the node has finished loading.
                await UpdateDetectionImageAsync().ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
        }
    }
}

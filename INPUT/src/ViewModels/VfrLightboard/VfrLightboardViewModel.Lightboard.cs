/*
 * Resolves a hash-based identity for the selected input node and steps the lightboard to a
 * requested frame index. Identity building waits on `_FileHashLock` so only one hash runs at a
 * time. It takes the MD5 from node metadata when present and otherwise hashes the file on disk.
 * Stepping lets only one step run at a time through the `_FrameStepThrottle` flag. Each step seeks
 * the frame through the file's index, renders it through `_FrameStepper`, waits for any LED update
 * in progress and then sets the frame, all under a timeout linked with the stepper's cancellation
 * token.
 */
#nullable enable

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using INPUT.Lib.Indexing;
using INPUT.Lib.Services;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

using INPUT.Extensions;
using INPUT.ViewModels.Nodes;

using BlurEffect = System.Windows.Media.Effects.BlurEffect;
using VfrFileInfo = INPUT.Pdf.Lightboard.VfrFileInfo;

namespace INPUT.ViewModels.VfrLightboard;

partial class VfrLightboardViewModel {
    /// <summary>
    /// Returns null on cancellation or failure. A cancellation during the lock wait is thrown
    /// before the try, so the lock is not released for a wait that never acquired it.
    /// </summary>
    private async Task<VfrFileInfo?> BuildLightboardFileInfo(IInputNode? selectedNode) {
        var token = _FileHashingCancellationManager.Token;
        await _FileHashLock.WaitAsync(token);

        try {
            Logger.Info("Building lightboard file info");

            // A node without a file path leaves this null, which the check further down turns into
            // a logged failure and a null result.
            string? md5hash = String.Empty;

            var originalFileName = selectedNode!.Name;
            if(selectedNode is BaseFileInputNode fileNode) {
                if(fileNode is FileInputNode fileInputNode) {
                    if(fileInputNode.Metadata is not null) {
                        md5hash = fileInputNode.Metadata.Md5Hash;
                        if(String.IsNullOrEmpty(md5hash)) {
                            md5hash = fileInputNode.FilePath is not null ? await MD5HashMixins.ComputeMD5HashAsync(new(fileInputNode.FilePath), token) : null;

                            // Stores the computed hash in the metadata so later calls for this
                            // node skip rehashing.
                            fileInputNode.Metadata.Md5Hash = md5hash;
                        }
                    } else {
                        md5hash = fileInputNode.FilePath is not null ? await MD5HashMixins.ComputeMD5HashAsync(new(fileInputNode.FilePath), token) : null;
                    }

                    // Prefers the load result's original path, then the node's own path, and falls
                    // back to an empty string.
                    originalFileName = _LoadResult?.OriginalFilePath ?? fileInputNode.OriginalFilePath ?? "";
                } else {
                    md5hash = fileNode.FilePath is not null ? await MD5HashMixins.ComputeMD5HashAsync(new(fileNode.FilePath), token) : null;
                }
            } else if(selectedNode is StreamInputNode streamNode) {
                md5hash = streamNode.FileNode.Metadata?.Md5Hash;
                if(String.IsNullOrEmpty(md5hash)) {
                    md5hash = streamNode.FileNode.FilePath is not null ? await MD5HashMixins.ComputeMD5HashAsync(new(streamNode.FileNode.FilePath), token) : null;
                }
                // A stream is named after its container file plus its own name, for example
                // "clip.mkv -> Audio".
                originalFileName = $"{streamNode.FileNode.OriginalFilePath} -> {selectedNode.Name}";
            }

            if(md5hash is null) throw new InvalidOperationException("Can't always be null");
            var file = new VfrFileInfo(originalFileName, md5hash);
            Logger.Info("Processed selected video node");

            return file;
        } catch (OperationCanceledException) {
            // noop
        } catch (Exception ex) {
            Logger.Warn(ex, "Build Lightboard FileInfo Failed");
        } finally {
            _FileHashLock.Release();
        }

        return null;
    }

    private async Task LightboardStep(int toIndex) {
        // If a step is already running, this request is dropped rather than queued.
        if(Interlocked.CompareExchange(ref _FrameStepThrottle, 1, 0) is not 0) return;

        try {

            if(CurrentFile is not { } currentFile
                || currentFile.Index is not { } index
                || LightFrames.Frame is not { } currentFrame
            ) throw new InvalidOperationException("Can't step when Frame data is unavailable");

            using var timeout = new CancellationTokenSource(_FrameStepTimeout);
            using var stepCombination = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, _StepperCancellation.GetNextToken());

            // The seek is relative. From frame 10 to index 13 the offset is +3, and a lower target
            // gives a negative offset.
            var frame = await index
                .GetFrame(currentFrame, toIndex - currentFrame.Index, currentFile.Metadata.SeekMode , stepCombination.Token)
                .ConfigureAwait(false);

            if(frame is null) return;

            var nextLine = _FrameStepper.GetFrame(currentFile, frame, stepCombination.Token);

            // Also waits for the pending LED update, so a new frame is not set while the previous
            // update is still running.
            await Task.WhenAll([nextLine, _UpdateLedsTask]).ConfigureAwait(false);

            await SetFrame(nextLine.Result, stepCombination.Token).ConfigureAwait(false);
        } catch(OperationCanceledException) {
            //noop
        } catch(Exception ex) {
            Logger.Error(ex, $"Unable to load a frame for Index #{toIndex}");
        } finally {
            // Clears the flag on every path, so the next step is accepted.
            Interlocked.Exchange(ref _FrameStepThrottle, 0);
        }
    }
}

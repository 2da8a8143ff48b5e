/*
 * Opens a video for playback from either a remote stream or a local file, and starts or pauses the
 * player. Open first clears all stream, frame and subtitle state and gets the player through
 * GetPlayer. It then opens a located remote stream, or picks video and audio streams from the file
 * metadata together with a nearby subtitle file. Play and Pause each forward to the player and
 * raise a change for IsPaused only when the player call succeeds.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using INPUT.Lib.Execution;
using INPUT.Lib.Models;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Utilities;
using INPUT.Utilities;

using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    public async Task<bool> Open(VideoFileInfo fileInfo, int? selectedStreamIndex, double? inputFrameRate, CancellationToken token = default)
    {
        Guard.IsNotNull(fileInfo);

        // Clearing first means any early false return leaves no state from the previously opened
        // file.
        File = null;
        VideoStream = null;
        AudioStream = null;
        StreamingStream = null;
        FrameImage = null;
        SubtitlesSource = null;

        var player = await GetPlayer().ConfigureAwait(false);

        // The remote path is tried only when there is no local path and evidence is attached; if
        // the locator returns null, control falls through to the local-file branch.
        if (fileInfo is { SourceFilePath: null, EcomEvidence: { } ecomRef })
        {
            var remoteStream = await _StreamingLocator.GetRemoteStream(ecomRef, token).ConfigureAwait(false);

            if(remoteStream is not null)
            {
                StreamingStream = new Lib.Models.Stream() { Duration = remoteStream.Duration };

                if(!await player.OpenVideo(remoteStream).ConfigureAwait(false))
                {
                    Log.FailedToOpenStreamingUri(_Logger, remoteStream.PartnerId, ecomRef.EvidenceId, remoteStream.FileId);
                    return false;
                }
                // Returning here skips the speed ratio and the SubtitlesSource notification below.
                return true;
            }
        }

        if (PathHelper.TryGetInfo(fileInfo.SourceFilePath, out var fileSystemInfo) && fileSystemInfo is FileInfo sourceFile)
        {
            File = fileInfo;

            if (fileInfo.Metadata.Streams is { Count: > 0 } streams)
            {
                // Takes the first video/audio pair where both streams are flagged as the default
                // disposition.
                var (mostOptimalVideo, mostOptimalAudio) = streams.PairStreams()
                                          .FirstOrDefault(p => p.Item1?.Disposition == Disposition.Default
                                                            && p.Item2?.Disposition == Disposition.Default);

                // Video is dropped when the selected index equals the chosen audio stream; e.g.
                // default pair video 0 and audio 1 with selectedStreamIndex 1 gives VideoStream
                // null and AudioStream 1.
                VideoStream = (
                                  mostOptimalAudio is not null
                               && selectedStreamIndex is not null
                               && mostOptimalAudio.Index == selectedStreamIndex
                              )
                                  ? null
                                  : mostOptimalVideo;
                AudioStream = mostOptimalAudio;

                if (VideoStream is null && AudioStream is null)
                {
                    _Logger.LogInformation("No stream disposition detected./n All streams will be opened.");
                    // Fallback by index alone, with no check of stream type: streams 0, 1 and 2
                    // with selectedStreamIndex 0 give video 1, then audio 0.
                    VideoStream = streams.OrderBy(x => x.Index)
                                         .FirstOrDefault(p => p.Index != selectedStreamIndex);
                    AudioStream = streams.OrderBy(x => x.Index)
                                         .FirstOrDefault(p => p.Index != VideoStream?.Index);
                }
            }

            var path_ = SubtitleHelper.FindAuxilarySubtitleFile(sourceFile.FullName)?.FullName;
            // A VTT subtitle is converted to ASS; the VTT path is kept if conversion returns null.
            if (VttDistributedAssConverter.IsVttFile(path_))
            {
                var assPath = VttDistributedAssConverter.ConvertToCornerAss(path_);
                if (assPath is not null)
                {
                    path_ = assPath;
                }
            }

            SubtitlesSource = path_;
            IsDoubleHeight = false;

            if (!await player.OpenVideo(sourceFile).ConfigureAwait(false))
            {
                return false;
            }
        }

        player.SetSpeedRatio(VideoSpeed.GetSpeedRatio(), inputFrameRate);
        OnPropertyChanged(nameof(SubtitlesSource));

        return true;
    }

    public async Task<bool> Play()
    {
        var player = await GetPlayer().ConfigureAwait(false);
        // Volume is reapplied from the current settings on every call, before the player is asked
        // to play.
        Volume = _Settings.CurrentValue.AudioVolume;
        if (!await player.Play())
        {
            return false;
        }
        // The frame image is cleared only after the player reports success.
        FrameImage = null;
        OnPropertyChanged(nameof(IsPaused));

        return true;
    }

    public async Task<bool> Pause()
    {
        if (IsPaused)
        {
            // No need if player has already paused.
            return true;
        }
        var player = await GetPlayer().ConfigureAwait(false);
        if (!await player.Pause())
        {
            return false;
        }
        OnPropertyChanged(nameof(IsPaused));

        return true;
    }
}

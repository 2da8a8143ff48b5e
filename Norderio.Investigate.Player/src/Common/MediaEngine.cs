using System.Diagnostics;
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Swscale;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Investigate.Player.Common;

/// <summary>
/// Opens a media source with Norderio.Ffmpeg and shows its frames: decodes the video stream (or,
/// without one, the audio stream) in order, converts pictures to BGRA, and plays them against a
/// clock scaled by <see cref="SpeedRatio"/>. Seek, Scrub and StepForward move the shown frame.
/// Every operation runs under one lock, so the decoder is used by one caller at a time.
/// </summary>
public sealed class MediaEngine : IDisposable
{
    /// <summary>
    /// The decoder's "needs more input" result; any other negative result ends decoding in
    /// DecodeNext.
    /// </summary>
    private const int EAGAIN = -11;

    /// <summary>
    /// Held by one caller at a time and not reentrant. Render runs under it, so handlers of its
    /// events must not call Open, Close, Seek, Scrub, StepForward or Pause.
    /// </summary>
    private readonly SemaphoreSlim _Lock = new(1, 1);
    private FormatContext? _Context;
    private CodecContext? _MainDecoder;
    private CodecContext? _AudioDecoder;
    private readonly SwsContextCache _Scaler = new();
    /// <summary>
    /// -1 while nothing is open; Close puts it back.
    /// </summary>
    private int _MainIndex = -1;
    private Rational _MainTimeBase;
    private TimeSpan _MainStartTime;
    private double _FrameRate;
    /// <summary>
    /// Set once the empty end-of-input packet was sent, so a later read error ends decoding instead
    /// of sending it again.
    /// </summary>
    private bool _Flushed;
    /// <summary>
    /// A decoded frame not yet shown; DecodeNext returns it before decoding anything new.
    /// </summary>
    private DecodedFrame? _Pending;
    private string? _Source;
    /// <summary>
    /// Non-null exactly while a play loop runs; IsPaused reads it.
    /// </summary>
    private CancellationTokenSource? _Playback;
    /// <summary>
    /// Pause awaits this to know the loop has stopped and released the lock.
    /// </summary>
    private Task _PlaybackTask = Task.CompletedTask;

    public event EventHandler<MediaInitializingEventArgs>? MediaInitializing;
    public event EventHandler<MediaOpeningEventArgs>? MediaOpening;
    public event EventHandler<MediaOpeningEventArgs>? MediaChanging;
    public event EventHandler<RenderingVideoEventArgs>? RenderingVideo;
    public event EventHandler<RenderingAudioEventArgs>? RenderingAudio;
    public event EventHandler<PositionChangedEventArgs>? PositionChanged;
    public event EventHandler? SeekingEnded;
    internal event EventHandler? PausedChanged;

    public MediaEngineState State { get; } = new();

    public MediaInfo? MediaInfo { get; private set; }

    /// <summary>
    /// The media time of the frame shown last.
    /// </summary>
    public TimeSpan Position { get; private set; }

    public bool IsPaused => _Playback is null;

    /// <summary>
    /// The play rate: 2 shows two seconds of media a second.
    /// </summary>
    public double SpeedRatio { get; set; } = 1;

    /// <summary>
    /// 0 for audio-only media, where _FrameRate holds the audio stream's rate instead.
    /// </summary>
    public double VideoFrameRate => State.VideoStreamIndex < 0 ? 0 : _FrameRate;

    public Task<bool> Open(string source) => OpenCore(source, false);

    /// <summary>
    /// Opens the current source again, so the handlers of MediaChanging can pick other streams,
    /// and goes back to the shown position.
    /// </summary>
    public async Task<bool> ChangeMedia()
    {
        if (_Source is null)
        {
            return false;
        }

        // Read before OpenCore, whose Close stops playback and resets Position to zero.
        var position = Position;
        var wasPlaying = !IsPaused;
        if (!await OpenCore(_Source, true).ConfigureAwait(false))
        {
            return false;
        }

        // Seek pauses first and restarts playback only if it found it running.
        await Seek(position).ConfigureAwait(false);
        return !wasPlaying || await Play().ConfigureAwait(false);
    }

    private async Task<bool> OpenCore(string source, bool changing)
    {
        // Close takes the lock itself, so it has to finish before the lock is taken here.
        await Close().ConfigureAwait(false);

        var configuration = new ContainerConfiguration();
        // Raised outside the lock; the configuration handlers fill in is read just below.
        MediaInitializing?.Invoke(this, new MediaInitializingEventArgs(configuration, source));

        await _Lock.WaitAsync().ConfigureAwait(false);
        try
        {
            try
            {
                _Context = new FormatContext(new UriInputSource(configuration.ForcedInputFormat ?? string.Empty, source),
                    new DemuxerGlobalOptions(PrivateOptions: configuration.PrivateOptions));
            }
            catch (Exception e) when (e is System.IO.InvalidDataException or ArgumentException)
            {
                // Only these two exception types count as a failed open; others reach the caller.
                return false;
            }

            // Set only after a successful open, so ChangeMedia has a source to reopen.
            _Source = source;
            var info = MediaInfo = new MediaInfo(_Context);
            var options = new MediaOptions
            {
                VideoStream = info.Streams.GetValueOrDefault(_Context.FindBest(MediaType.Video)),
                AudioStream = info.Streams.GetValueOrDefault(_Context.FindBest(MediaType.Audio)),
            };
            // Starts true so MediaOpening or MediaChanging handlers can set it false to have
            // playback start when the open ends.
            State.IsPausing = true;
            (changing ? MediaChanging : MediaOpening)?.Invoke(this, new MediaOpeningEventArgs(options, info, this));

            var main = options.VideoStream ?? options.AudioStream;
            // Neither a video nor an audio stream was chosen.
            if (main is null)
            {
                return false;
            }

            foreach (var stream in _Context.Streams)
            {
                // Only the main and the chosen audio stream are demuxed; every other stream is
                // discarded when reading.
                stream.Discard = stream.Index == main.StreamIndex || stream.Index == options.AudioStream?.StreamIndex
                    ? Discard.Default
                    : Discard.All;
            }

            var mainStream = _Context.Streams[main.StreamIndex];
            _MainDecoder = CodecContext.Decoder(mainStream);
            if (_MainDecoder is null)
            {
                return false;
            }

            _MainIndex = main.StreamIndex;
            _MainTimeBase = mainStream.TimeBase;
            // A stream without a start time counts from zero.
            _MainStartTime = _MainTimeBase.ToTimeSpan(mainStream.StartTime) ?? TimeSpan.Zero;
            // Used by Render to number pictures.
            _FrameRate = mainStream.AverageFrameRate;
            State.VideoStreamIndex = options.VideoStream?.StreamIndex ?? -1;
            // An audio-only main stream is decoded by the main decoder alone, never a second time.
            if (options.AudioStream is not null && options.AudioStream != main)
            {
                _AudioDecoder = CodecContext.Decoder(_Context.Streams[options.AudioStream.StreamIndex]);
            }

            State.AudioStreamIndex = options.AudioStream is null ? -1 : options.AudioStream.StreamIndex;
            State.PlaybackStartTime = info.StartTime;

            // The first frame is shown at once, so an opened media is never blank.
            if (DecodeNext() is { } first)
            {
                Render(first);
            }
        }
        finally
        {
            _Lock.Release();
        }

        // IsPausing left true returns true without starting playback.
        return State.IsPausing || await Play().ConfigureAwait(false);
    }

    public async Task<bool> Close()
    {
        // The play loop takes the lock between frames, so stopping it first keeps the decoders
        // from being freed under it.
        await Pause().ConfigureAwait(false);
        await _Lock.WaitAsync().ConfigureAwait(false);
        try
        {
            var wasOpen = _Context is not null;
            _MainDecoder?.Dispose();
            _AudioDecoder?.Dispose();
            _Context?.Dispose();
            (_MainDecoder, _AudioDecoder, _Context, _Pending, _Source, MediaInfo) = (null, null, null, null, null, null);
            (_MainIndex, _Flushed, Position) = (-1, false, TimeSpan.Zero);
            (State.AudioStreamIndex, State.VideoStreamIndex, State.PlaybackStartTime) = (-1, -1, null);
            return wasOpen;
        }
        finally
        {
            _Lock.Release();
        }
    }

    public Task<bool> Play()
    {
        if (_Context is null || !IsPaused)
        {
            return Task.FromResult(false);
        }

        // The loop gets this source's token; PlayLoop itself clears _Playback when it ends.
        var playback = _Playback = new CancellationTokenSource();
        _PlaybackTask = Task.Run(() => PlayLoop(playback.Token));
        PausedChanged?.Invoke(this, EventArgs.Empty);
        return Task.FromResult(true);
    }

    public async Task<bool> Pause()
    {
        var playback = _Playback;
        if (playback is null)
        {
            return false;
        }

        // Cancelling wakes the loop from its lock wait or frame delay; once the task is awaited,
        // the lock is free and _Playback is null.
        playback.Cancel();
        await _PlaybackTask.ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Shows the frame on screen at the given media time.
    /// </summary>
    public Task<bool> Seek(TimeSpan position) => SeekCore(position, true);

    /// <summary>
    /// Shows the key frame at or before the given media time, which needs no decoding past it.
    /// </summary>
    public Task<bool> Scrub(TimeSpan position) => SeekCore(position, false);

    public async Task<bool> StepForward()
    {
        await Pause().ConfigureAwait(false);
        await _Lock.WaitAsync().ConfigureAwait(false);
        try
        {
            // A frame left pending by a pause or seek is shown before any new one is decoded.
            if (_Context is null || DecodeNext() is not { } next)
            {
                return false;
            }

            Render(next);
            return true;
        }
        finally
        {
            _Lock.Release();
        }
    }

    private async Task<bool> SeekCore(TimeSpan position, bool exact)
    {
        // Read before Pause, which would otherwise make every seek look paused.
        var wasPlaying = !IsPaused;
        await Pause().ConfigureAwait(false);
        await _Lock.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_Context is null)
            {
                return false;
            }

            // The target in main-stream time base units, clamped at 0, e.g. 2 s in 1/90000 gives
            // 180000.
            _Context.Seek(SeekOperation.PtsSeek(Math.Max(0, _MainTimeBase.ToLong(position)), _MainIndex), NullLogger.Instance);
            // Both decoders are flushed after the jump, so no frame from before the seek comes
            // out.
            _MainDecoder!.FlushBuffers();
            _AudioDecoder?.FlushBuffers();
            (_Pending, _Flushed) = (null, false);

            // The seek lands on the key frame before the target; an exact seek decodes on to the
            // last frame that starts at or before it (a millisecond of rounding allowed), and keeps
            // the frame after it for the next step.
            DecodedFrame? shown = null;
            while (DecodeNext() is { } frame)
            {
                // Scrub stops after the first frame. An exact seek stops at the first frame past
                // target + 1 ms, e.g. a 2.000 s target at 25 fps shows 2.000 s and keeps 2.040 s
                // pending.
                if (shown is not null && (!exact || frame.StartTime > position + TimeSpan.FromMilliseconds(1)))
                {
                    _Pending = frame;
                    break;
                }

                shown = frame;
            }

            // Nothing decoded after the seek: no render, no SeekingEnded, and playback does not
            // resume.
            if (shown is null)
            {
                return false;
            }

            Render(shown);
        }
        finally
        {
            _Lock.Release();
        }

        // Raised after the lock is released, so handlers can call back into the engine.
        SeekingEnded?.Invoke(this, EventArgs.Empty);
        return !wasPlaying || await Play().ConfigureAwait(false);
    }

    private async Task PlayLoop(CancellationToken token)
    {
        var clock = Stopwatch.StartNew();
        // Frames are timed from this media time: a frame is due (StartTime - anchor) / ratio after
        // the clock started.
        var anchor = Position;
        var ratio = SpeedRatio;
        try
        {
            while (!token.IsCancellationRequested)
            {
                // A new rate starts a new clock from the shown frame.
                if (ratio != SpeedRatio)
                {
                    (anchor, ratio) = (Position, SpeedRatio);
                    clock.Restart();
                }

                DecodedFrame? next;
                // Waits with the token, so Pause can stop the loop while another operation holds
                // the lock.
                await _Lock.WaitAsync(token).ConfigureAwait(false);
                try
                {
                    // Close may have run between frames.
                    next = _Context is null ? null : DecodeNext();
                    if (next is null)
                    {
                        // End of media; the finally blocks release the lock and clear _Playback.
                        break;
                    }

                    // E.g. a frame 3 s after anchor at ratio 2 is due 1.5 s after the clock
                    // started; a late frame gives a negative value and renders at once.
                    var due = (next.StartTime - anchor) / ratio - clock.Elapsed;
                    if (due > TimeSpan.Zero)
                    {
                        // Kept until shown, so a pause while waiting leaves it for the next step.
                        _Pending = next;
                        // The lock stays held during the wait. Cancelling throws here, skipping
                        // the next line, so the frame stays pending.
                        await Task.Delay(due, token).ConfigureAwait(false);
                        _Pending = null;
                    }

                    Render(next);
                }
                finally
                {
                    _Lock.Release();
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Cleared here rather than in Pause, so IsPaused also turns true when playback reaches
            // the end.
            _Playback = null;
            // Raised on the play loop's thread, not the caller's.
            PausedChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private void Render(DecodedFrame frame)
    {
        var old = Position;
        Position = frame.StartTime;
        // A null bitmap means the main stream is audio.
        if (frame.Bitmap is not null)
        {
            // Counted from the main stream's start and rounded, e.g. 2.04 s after start at 25 fps
            // gives picture 51.
            var pictureNumber = (long)Math.Round((frame.StartTime - _MainStartTime).TotalSeconds * _FrameRate);
            RenderingVideo?.Invoke(this, new RenderingVideoEventArgs(frame.Bitmap, frame.Width, frame.Height, frame.StartTime,
                pictureNumber, frame.Pts, frame.PacketPosition, frame.PictureType));
        }
        else
        {
            RenderingAudio?.Invoke(this, new RenderingAudioEventArgs(frame.StartTime, frame.Pts));
        }

        // Render only runs under the engine lock, so all three of its events are raised with the
        // lock held.
        PositionChanged?.Invoke(this, new PositionChangedEventArgs(State, old, Position));
    }

    /// <summary>
    /// The next frame of the main stream, or null at the end. Packets of the other decoded audio
    /// stream are decoded on the way and reported as RenderingAudio.
    /// </summary>
    private DecodedFrame? DecodeNext()
    {
        // A frame kept by a seek or a cancelled wait comes first.
        if (_Pending is { } pending)
        {
            _Pending = null;
            return pending;
        }

        while (true)
        {
            // Drain first: the decoder can hold several frames from packets it already took.
            using (var frame = _MainDecoder!.ReceiveFrame(out var error))
            {
                if (error >= 0)
                {
                    // ToDecoded copies the pixels out, so the frame can be disposed when this
                    // block ends.
                    return ToDecoded(frame);
                }

                // Any error other than EAGAIN, including end of stream after the flush, ends the
                // media.
                if (error != EAGAIN)
                {
                    return null;
                }
            }

            using var packet = _Context!.ReadFrame(out var readError);
            if (readError < 0)
            {
                // The flush was already sent, so nothing more can come out.
                if (_Flushed)
                {
                    return null;
                }

                // The end of the input: an empty packet drains the frames still in the decoder.
                _Flushed = true;
                using var flush = Packet.Empty(_MainIndex);
                _MainDecoder.SendPacket(in flush);
                continue;
            }

            // Packets of other streams are dropped.
            if (packet.StreamIndex == _MainIndex)
            {
                _MainDecoder.SendPacket(in packet);
            }
            else if (_AudioDecoder is not null && packet.StreamIndex == State.AudioStreamIndex)
            {
                _AudioDecoder.SendPacket(in packet);
                // All ready audio frames are drained here, since nothing else receives from the
                // audio decoder.
                while (true)
                {
                    using var audio = _AudioDecoder.ReceiveFrame(out var audioError);
                    // EAGAIN or any error only stops draining; audio never ends the main loop.
                    if (audioError < 0)
                    {
                        break;
                    }

                    var pts = TimestampOf(audio);
                    RenderingAudio?.Invoke(this, new RenderingAudioEventArgs(
                        _Context.Streams[State.AudioStreamIndex].TimeBase.ToTimeSpan(pts) ?? TimeSpan.Zero, pts));
                }
            }
        }
    }

    /// <summary>
    /// The best-effort timestamp when known, else the frame's pts.
    /// </summary>
    private static long TimestampOf(Frame frame) =>
        frame.BestEffortTimestamp != Norderio.Ffmpeg.Constants.NoPtsValue ? frame.BestEffortTimestamp : frame.Pts;

    private unsafe DecodedFrame ToDecoded(Frame frame)
    {
        var pts = TimestampOf(frame);
        // A frame without a usable timestamp takes the position shown last.
        var startTime = _MainTimeBase.ToTimeSpan(pts) ?? Position;
        // Audio main stream: there is no picture to convert.
        if (State.VideoStreamIndex < 0)
        {
            return new DecodedFrame(startTime, pts, frame.Position, frame.PictureType, null, 0, 0);
        }

        // An AVFrame starts with its data[8] plane pointers followed by linesize[8].
        var native = (byte*)Unsafe.As<Frame, nint>(ref frame);
        var data = (byte**)native;
        // linesize follows the eight pointers, e.g. at byte 64 in a 64-bit process.
        var lineSize = (int*)(native + 8 * sizeof(nint));
        // Width x Height x 4 bytes, e.g. 1920 x 1080 gives 8,294,400.
        var bitmap = new byte[frame.Width * frame.Height * 4];
        // Pinned so the scaler writes straight into the managed array.
        fixed (byte* target = bitmap)
        {
            // Only the first four planes are passed. All rows from 0 are converted into one packed
            // plane of Width x 4 bytes a row, matching RenderingVideoEventArgs.Stride.
            _Scaler.With(frame, PixelFormat.BGRA).Scale([data[0], data[1], data[2], data[3]],
                [lineSize[0], lineSize[1], lineSize[2], lineSize[3]], 0, frame.Height, [target], [frame.Width * 4]);
        }

        return new DecodedFrame(startTime, pts, frame.Position, frame.PictureType, bitmap, frame.Width, frame.Height);
    }

    public void Dispose()
    {
        // Blocks until Close finishes, including the wait for the play loop.
        Close().GetAwaiter().GetResult();
        // The scaler is kept across Close so reopened media reuse it; only Dispose frees it.
        _Scaler.Dispose();
    }

    /// <summary>
    /// Bitmap is null for audio frames, with Width and Height 0.
    /// </summary>
    private sealed record DecodedFrame(TimeSpan StartTime, long Pts, long PacketPosition, PictureType PictureType,
        byte[]? Bitmap, int Width, int Height);
}

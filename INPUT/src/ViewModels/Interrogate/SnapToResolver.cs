/*
 * Resolves a snap-to navigation message into a frame of one stream in the loaded index.
 * FindFrameAsync first checks that a file, a loaded index and a valid stream exist. It then picks
 * a lookup by message type: byte position, date, elapsed time, frame number or key frame. The
 * local helpers share the request's current frame, stream and index. For interval messages they
 * add the target to the current frame's position. If an interval lookup lands on the current frame
 * itself, one frame step is taken in the requested direction.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Interrogate;

public class SnapToResolver : ISnapToResolver
{
    /// <summary>
    /// Converts between stream presentation timestamps and TimeSpan values in the time lookups.
    /// </summary>
    private readonly IFrameTimeConverter           _TimeConverter;
    /// <summary>
    /// CurrentValue is read on each frame-number lookup, so a change to zero- or one-based counting
    /// applies without rebuilding the resolver.
    /// </summary>
    private readonly IOptionsMonitor<GeneralAppSettings> _AppSettings;

    public SnapToResolver( IFrameTimeConverter timeConverter, IOptionsMonitor<GeneralAppSettings> appSettings )
    {
        _TimeConverter = timeConverter ?? throw new ArgumentNullException( nameof( timeConverter ) );
        _AppSettings   = appSettings ?? throw new ArgumentNullException( nameof( appSettings ) );
    }

    public async ValueTask<Frame?> FindFrameAsync( FindFrameRequest request, CancellationToken token )
    {
        var (inputFile, message) = request;

        // A missing stream index becomes -1, so the guard below rejects it together with any
        // negative index.
        var stream       = message.StreamIndex ?? -1;
        var inputNode    = request.InputNode;
        var currentFrame = request.CurrentFrame;
        var index        = inputFile?.Index;

        if( inputFile is null || index is null || !index.IsLoaded || stream < 0 )
            return null;

        // Arm order matters: a non-interval TimeSpan value that fails TimeSpan parsing falls
        // through to the later arm, which reads it as seconds. An interval value is always read
        // as seconds, so "5" steps five seconds, not five days. Unmatched types or unparsable
        // values yield null.
        var resolvedFrame = message.MessageType switch
        {
            SnapToMessageType.BytePosition when long.TryParse( message.Value, out var pos )                             => currentFrame?.OriginalBytePosition is not null ? IndexByOriginalBytePosition( pos ) : IndexByBytePosition( pos ),
            SnapToMessageType.DateTime     when !message.IsInterval && DateTime.TryParse( message.Value, out var dt )   => await IndexByDateTimeAsync( dt, inputNode ).ConfigureAwait( false ),
            SnapToMessageType.TimeSpan     when !message.IsInterval && TimeSpan.TryParse( message.Value, out var ts )   => await IndexByTimeAsync( ts, inputNode ).ConfigureAwait( false ),
            SnapToMessageType.Frame        when int.TryParse( message.Value, out var f )                                => await IndexByFrameIndexAsync( f ).ConfigureAwait( false ),
            SnapToMessageType.FrameType    when message.IsInterval && int.TryParse( message.Value, out var ft )         => await IndexByFrameTypeAsync( ft ).ConfigureAwait( false ),
            SnapToMessageType.TimeSpan     when double.TryParse( message.Value, out var sec )                           => await IndexByTimeAsync( TimeSpan.FromSeconds( sec ), inputNode ).ConfigureAwait( false ),
            _                                                                                                           => null,
        };

        // A step is taken only for an interval message whose lookup returned the very same frame
        // object as the current one. Absolute targets, misses and the END value are returned as
        // resolved.
        if( resolvedFrame is null || !ReferenceEquals( currentFrame, resolvedFrame ) || !message.IsInterval || message.Value.Equals( "END", StringComparison.Ordinal ) )
            return resolvedFrame;

        // Any other step direction leaves the resolved frame unchanged.
        switch( message.StepDirection )
        {
            case FrameStep.Forward:  {
                resolvedFrame = await index.GetNextFrame( resolvedFrame, inputFile.Metadata.SeekMode, token ).ConfigureAwait( false );

                break;
            }
            case FrameStep.Backward:  {
                resolvedFrame = await index.GetPreviousFrame( resolvedFrame, inputFile.Metadata.SeekMode, token ).ConfigureAwait( false );

                break;
            }
        }

        return resolvedFrame;

        #region Helpers
        // A relative byte move adds the current frame's byte position: value 500 at byte 1000
        // searches near byte 1500.
        Frame? IndexByBytePosition( long position )
        {
            var offset = message.IsInterval ? currentFrame?.BytePosition ?? 0 : 0;
            var frame  = new Frame { StreamIndex = stream, BytePosition = position + offset };

            return index!.GetNearestFrame( frame );
        }

        // Works like the byte lookup above but on original byte offsets; it is chosen when the
        // current frame carries one.
        Frame? IndexByOriginalBytePosition( long position )
        {
            var offset = message.IsInterval ? currentFrame?.OriginalBytePosition ?? 0 : 0;
            var frame  = new Frame { StreamIndex = stream, OriginalBytePosition = position + offset };

            return index!.GetNearestFrameByOriginalBytePosition( frame );
        }

        async ValueTask<Frame?> IndexByDateTimeAsync( DateTime dateTime, BaseInputNode? node )
        {
            // Returns null when there is no node or no file start time; otherwise the date becomes
            // an offset from the file's start.
            var fileDateTime = node?.NodeMetadata.GetFileDateTime();

            if( fileDateTime is null )
                return null;

            return await IndexByTimeAsync( dateTime - fileDateTime.Value, node ).ConfigureAwait( false );
        }

        async ValueTask<Frame?> IndexByTimeAsync( TimeSpan time, BaseInputNode? node )
        {
            var mediaStream = inputFile!.Metadata.Streams[ stream ];

            // This timestamp path is taken when the file seeks by time or the current frame has a
            // PTS. The target time is turned into a PTS, and the nearest frame to it is looked up.
            if( inputFile.Metadata.SeekMode == SeekMode.Time || currentFrame?.Pts is not null )
            {
                if( message.IsInterval && currentFrame?.Pts is not null )
                {
                    var pts = currentFrame.Pts.Value;
                    time += _TimeConverter.GetTimeSpanFromPts( mediaStream, pts );
                }

                var frame = new Frame { StreamIndex = stream, Pts = _TimeConverter.GetPtsFromTimeSpan( mediaStream, time ) };

                return await index!.GetNearestFrameByPts( frame ).ConfigureAwait( false );
            }

            if( currentFrame is null )
                return null;

            // Without timestamps, a frame index is estimated from the frame rate: the node's rate,
            // then the stream's, then 25 fps.
            var offset   = currentFrame.Index;
            var ratio    = node?.InputFrameRate ?? mediaStream.FramesPerSecond ?? 25d;
            var interval = 1000d / ratio;

            if( message.IsInterval )
                time += TimeSpan.FromMilliseconds( offset * interval );

            // At 25 fps the interval is 40 ms, so a 2 s target gives index 50. A relative move
            // first adds the current index times 40 ms.
            var minIndex = Math.Round( time.TotalMilliseconds / interval );
            var maxIndex = index!.GetFrameCount( stream );

            // Targets past the end are capped at the stream's frame count.
            if( minIndex >= maxIndex )
                minIndex = maxIndex;

            var first = await index.GetFirstFrame( stream ).ConfigureAwait( false );

            // An empty stream, or a target of zero or below, returns the first frame.
            if( first is null || minIndex <= 0 )
                return first;

            return await index.GetFrame( first, (int)minIndex, inputFile.Metadata.SeekMode, CancellationToken.None );
        }

        async ValueTask<Frame?> IndexByFrameIndexAsync( int value )
        {
            // A relative move adds to the current index, giving 0 when there is no current frame.
            // An absolute entry of 10 becomes index 9 unless frames are counted from zero. The
            // result is clamped to 0..Count-1.
            var offset = message?.IsInterval is true
                ? ( value + currentFrame?.Index ).GetValueOrDefault()
                : value - ( _AppSettings.CurrentValue?.CountFramesFromZero is true ? 0 : 1 );

            return await index!.GetFrame( new Frame { StreamIndex = stream, Index = MathMixins.Clamp( offset, 0, index.Count - 1 ) }, 0, inputFile!.Metadata.SeekMode, token ).ConfigureAwait( false );
        }

        async ValueTask<Frame?> IndexByFrameTypeAsync( int offset )
        {
            // Key-frame lookups need an index that also implements IIndexKeyFrame; any other index
            // returns null.
            if( index is not IIndexKeyFrame keyFrameIndex )
                return null;

            return await keyFrameIndex.GetKeyFrame( currentFrame!, offset, inputFile!.Metadata.SeekMode, token ).ConfigureAwait( false );
        }
        #endregion
    }
}

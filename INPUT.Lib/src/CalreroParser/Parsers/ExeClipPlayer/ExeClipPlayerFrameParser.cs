/*
 * Splits the clip data into frames by hopping from one four-byte frame indicator to the next,
 * starting at an offset the caller supplies. At each indicator, ParseFrames classifies the frame.
 * If the eight bytes at indicator+16 match an audio pattern, it is audio; otherwise the nearest
 * video start sequence after the header decides between reference and non-reference. BuildFrame
 * then reads the length, stream index, timestamp and, for reference frames, the channel name at
 * fixed distances before the indicator, and AssignAudioHeader attaches a WAV header to audio
 * frames. Frames are grouped by stream index and audio flag, and each next search resumes at the
 * end of the previous frame.
 */
using System.Buffers.Binary;
using System.Threading;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Wave;
using ByteArrays = INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding.ByteArrays;
using WavFormat = INPUT.Lib.Utilities.WavFormat;

namespace INPUT.Lib.CalreroParser.Parsers.ExeClipPlayer;

public static class ExeClipPlayerFrameParser
{
    /// <summary>
    /// Marker located by FindNextFrameIndicator; every parameter named frameIndicatorOffset in this
    /// class is the start of one of these, and all header fields are read relative to it.
    /// </summary>
    private static FuzzyByteArray FrameIndicator { get; } = new byte[] { 0x15, 0x1D, 0xFF, 0xFF };

    /// <summary>
    /// The five eight-byte audio patterns are compared directly against the bytes at indicator+16,
    /// while the four non-audio sequences are searched for within 700 bytes after the header.
    /// AssignAudioHeader switches on the audio patterns' hex text, so an audio entry added here
    /// without a matching case there makes it throw.
    /// </summary>
    private static readonly Dictionary<FuzzyByteArray, CalreroParsedFrame.FrameTypes> _FrameSequences = new ()
    {
        {(FuzzyByteArray)"00 00 00 01 65", CalreroParsedFrame.FrameTypes.Reference},
        {(FuzzyByteArray)"00 00 00 01 61", CalreroParsedFrame.FrameTypes.NonReference},
        {(FuzzyByteArray)"00 00 00 01 02", CalreroParsedFrame.FrameTypes.NonReference},
        {(FuzzyByteArray)"00 00 00 01 40", CalreroParsedFrame.FrameTypes.Reference},
        {(FuzzyByteArray)"80 BB 01 00 00 10 00 FA", CalreroParsedFrame.FrameTypes.Audio},
        {(FuzzyByteArray)"80 3E 01 00 E0 01 00 FA", CalreroParsedFrame.FrameTypes.Audio},
        {(FuzzyByteArray)"80 3E 01 00 40 06 00 FA", CalreroParsedFrame.FrameTypes.Audio},
        {(FuzzyByteArray)"80 3E 01 00 E0 01 00 7D", CalreroParsedFrame.FrameTypes.Audio},
        {(FuzzyByteArray)"40 1F 01 00 20 03 00 FA", CalreroParsedFrame.FrameTypes.Audio},
    };
    

    /// <summary>
    /// Finds the offset of the next frame indicator in the stream, starting at the specified offset. This indicator is
    /// the only data that seems to start a new video frame.
    /// </summary>
    /// <param name="stream">The stream to search.</param>
    /// <param name="offset">The offset to start searching from.</param>
    /// <returns>The offset of the next frame indicator, or -1 if not found.</returns>
    private static long FindNextFrameIndicator(Stream stream, long offset)
    {
        stream.Position = offset;
        // The search covers at most 100,000 bytes from offset; a negative distance means no
        // indicator in that window, which ParseFrames treats as the end of the frame data.
        var distance = DistanceBetween.Find(stream, offset, 100_000, FrameIndicator);
        return distance < 0 ? -1 : offset + distance;
    }

    /// <summary>
    /// Finds the start of the frame header, which is the position after the header length field.
    /// </summary>
    private static long FindFrameHeaderStart(Stream stream, long currentOffset)
    {
        // The 16-bit little-endian header length sits 12 bytes after the indicator, so after
        // reading it the stream is at indicator+14.
        stream.Position = currentOffset + 12;
        Span<byte> headerLengthBytes = stackalloc byte[2];
        stream.ReadExactly(headerLengthBytes);

        var headerLength = BinaryPrimitives.ReadInt16LittleEndian(headerLengthBytes);
        if (headerLength < 0)
        {
            throw new InvalidDataException($"Negative header-length value {headerLength} at offset {currentOffset + 12}.");
        }

        // Example: an indicator at 1,000 with header length 20 gives 1,014 + 20 = 1,034, the first
        // byte of frame data.
        return stream.Position + headerLength;
    }
    
    private static string GetChannelName(Stream stream, long frameIndicatorOffset)
    {
        // The channel name is stored as a 16-bit little-endian length, 93 bytes before the
        // indicator, followed by that many ASCII bytes.
        stream.Position = frameIndicatorOffset - 93;
        Span<byte> lengthBytes = stackalloc byte[2];
        stream.ReadExactly(lengthBytes);
        
        var length = BinaryPrimitives.ReadInt16LittleEndian(lengthBytes);
        return stream.ReadExactly(stream.Position, length, ByteArrays.Ascii)!;
    }

    private static DateTime GetTimestamp(Stream stream, long distanceBackToTimestamp, long frameIndicatorOffset)
    {
        stream.Position = frameIndicatorOffset - distanceBackToTimestamp;
        Span<byte> bytes = stackalloc byte[4];
        stream.ReadExactly(bytes);
        // A null result from Dates.Date4Byte1970 becomes an exception carrying the absolute offset
        // of the four bytes.
        var timestamp = Dates.Date4Byte1970(bytes);
        return timestamp ?? throw new InvalidDataException($"Invalid timestamp at offset {frameIndicatorOffset - distanceBackToTimestamp}.");
    }

    private static uint GetFrameLength(Stream stream, long distanceBackToFrameLength, long frameIndicatorOffset)
    {
        stream.Position = frameIndicatorOffset - distanceBackToFrameLength;
        Span<byte> bytes = stackalloc byte[4];
        stream.ReadExactly(bytes);
        var frameLength = BinaryPrimitives.ReadInt32LittleEndian(bytes);
        if (frameLength < 0)
        {
            throw new InvalidDataException($"Negative frame length {frameLength} at offset {frameIndicatorOffset - distanceBackToFrameLength}.");
        }
        // Negative values are rejected so the uint cast cannot wrap; BuildFrame adds 32 to this
        // value for video frames but not for audio frames.
        return (uint)frameLength;
    }

    private static int GetStreamIndex(Stream stream, long distanceBackToStreamIndex, long frameIndicatorOffset)
    {
        stream.Position = frameIndicatorOffset - distanceBackToStreamIndex;
        Span<byte> bytes = stackalloc byte[1];
        stream.ReadExactly(bytes);

        // Only one byte is read and passed to ByteArrays.IntRNibble; the result, together with the
        // audio flag, keys the groups built by ParseFrames.
        return ByteArrays.IntRNibble(bytes);
    }

    private static CalreroParsedFrame BuildFrame(Stream stream, CalreroParsedFrame.FrameTypes frameType, long frameIndicatorOffset,
        long frameDataStartOffset)
    {
        var frame = new CalreroParsedFrame
        {
            FrameType = frameType,
            StartOfVideo = frameDataStartOffset,
            OriginalOffset = frameIndicatorOffset,
        };

        // Each frame type keeps its header fields at different fixed distances before the
        // indicator, and only reference frames carry a channel name.
        switch (frameType)
        {
            case CalreroParsedFrame.FrameTypes.Reference:
                // Example: indicator 1,000, stored length 500 and data start 1,034 give EndOfVideo
                // 1,000 + 532 = 1,532 and FrameLength 1,532 − 1,034 = 498. The stored length
                // counts from the indicator, while FrameLength counts from the data start.
                var refFrameLength = GetFrameLength(stream, 141, frameIndicatorOffset) + 32;
                frame.ChannelName = GetChannelName(stream, frameIndicatorOffset);
                frame.StreamIndex = GetStreamIndex(stream, 133, frameIndicatorOffset);
                frame.Timestamp = GetTimestamp(stream, 157, frameIndicatorOffset);
                frame.EndOfVideo = frame.OriginalOffset + refFrameLength;
                frame.FrameLength = (uint)(frame.EndOfVideo - frame.StartOfVideo!.Value!);
                break;
            case CalreroParsedFrame.FrameTypes.NonReference:
                var nonRefFrameLength = GetFrameLength(stream, 48, frameIndicatorOffset) + 32;
                frame.StreamIndex = GetStreamIndex(stream, 40, frameIndicatorOffset);
                frame.Timestamp = GetTimestamp(stream, 64, frameIndicatorOffset);
                frame.EndOfVideo = frame.OriginalOffset + nonRefFrameLength;
                frame.FrameLength = (uint)(frame.EndOfVideo - frame.StartOfVideo!.Value);
                break;
            case CalreroParsedFrame.FrameTypes.Audio:
                var audioFrameLength = GetFrameLength(stream, 44, frameIndicatorOffset);
                frame.StreamIndex = GetStreamIndex(stream, 36, frameIndicatorOffset);
                frame.Timestamp = GetTimestamp(stream, 60, frameIndicatorOffset);
                frame.EndOfVideo = frame.OriginalOffset + audioFrameLength;
                frame.FrameLength = (uint)(frame.EndOfVideo - frame.StartOfVideo!.Value);
                break;
            default:
                throw new InvalidOperationException("Could not build frame, frame type unknown.");
        }


        return frame;
    }

    /// <summary>
    /// Assigns the WAV header that matches a recognised audio sequence
    /// </summary>
    private static void AssignAudioHeader(CalreroParsedFrame frame, FuzzyByteArray audioSequence)
    {
        // The switch compares the pattern's hex text without spaces. Only the 48 kHz pattern
        // breaks out to the code after the switch; the other known patterns return with their
        // header already set.
        switch (audioSequence.HexBytes)
        {
            // Assuming 48kHz, 8-bit mono
            case "80BB0100001000FA":
                break;
            // Assuming 16kHz, 4-bit mono
            case "803E0100E00100FA":
            case "803E0100400600FA":
                frame.WavHeaderData = new WavHeader(WavFormat.G726, 1, 16000, 4) { ByteRate = 8000 };
                return;
            // Assuming 16kHz, 2-bit mono
            case "803E0100E001007D":
                frame.WavHeaderData = new WavHeader(WavFormat.G726, 1, 16000, 2) { ByteRate = 4000 };
                return;
            // Assuming 8kHz, 8-bit mono
            case "401F0100200300FA":
                frame.WavHeaderData = new WavHeader(WavFormat.Mulaw, 1, 8000, 8);
                return;
            default:
                throw new InvalidDataException("Unrecognised audio codec pattern: " + audioSequence.HexBytes);
        }

        // Reached only for the 48 kHz pattern, so the trim below applies to no other audio type.
        frame.WavHeaderData = new WavHeader(WavFormat.Mulaw, 1, 48000, 8);

        // Each audio block has a 16-byte G.711 mu-law terminator decoding to constant PCM ≈ 0xFF.
        // Strip it so the body is pure audio and doesn't end on the saturation tone.
        if (frame.FrameLength is null || frame.FrameLength < 16)
        {
            throw new InvalidDataException(
                $"Audio frame too short to trim 16-byte mu-law tail (length={frame.FrameLength.GetValueOrDefault()}).");
        }

        // Example: a FrameLength of 1,016 becomes 1,000. EndOfVideo is left unchanged, so the next
        // indicator search still starts after the tail.
        frame.FrameLength -= 16;
    }

    /// <summary>
    /// Returns lists in file order, keyed by stream index and audio flag. The loop stops at the end
    /// of the stream, when fewer than 24 bytes remain from the search position, or when no
    /// indicator lies within 100,000 bytes of a frame's end. Malformed header fields throw instead
    /// of being skipped.
    /// </summary>
    public static Dictionary<(int streamIndex, bool IsAudio), List<CalreroParsedFrame>> ParseFrames(Stream stream, long firstFrameOffset, CancellationToken cancellationToken)
    {
        var streamFrameMapping = new Dictionary<(int streamIndex, bool IsAudio), List<CalreroParsedFrame>>();
        stream.Position = firstFrameOffset;

        var searchPosition = firstFrameOffset;
        Span<byte> readBytes = stackalloc byte[8];
        var frameStartOffset = firstFrameOffset;
        var frameType = CalreroParsedFrame.FrameTypes.Unknown;
        // Read only when the frame type is Audio, and the loop sets that type only right after
        // storing a matched pattern here.
        FuzzyByteArray matchingBytes = "80 BB 01 00 00 10 00 FA";
        
        while (stream.Position < stream.Length)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The audio check reads eight bytes at searchPosition+16, so 24 bytes must remain from
            // the indicator.
            if (searchPosition + 24 > stream.Length)
            {
                break;
            }

            var readSpan = stream.ReadAt(readBytes, searchPosition + 16);

            var foundType = new FuzzyByteArray();
            foreach (var (pattern, type) in _FrameSequences)
            {
                if (type == CalreroParsedFrame.FrameTypes.Audio && readSpan.Length >= pattern.SearchBytes.Length && readSpan[..pattern.SearchBytes.Length].SequenceEqual(pattern.SearchBytes.Span))
                {
                    foundType = pattern;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(foundType.HexBytes))
            {
                frameType = CalreroParsedFrame.FrameTypes.Audio;
                matchingBytes = foundType;
                frameStartOffset = FindFrameHeaderStart(stream, searchPosition);
            }
            else
            {
                // Each non-audio sequence is searched for up to 700 bytes from the data start, and
                // the nearest one wins. On a tie the entry enumerated first is kept because the
                // comparison is strict.
                frameStartOffset = FindFrameHeaderStart(stream, searchPosition);
                (FuzzyByteArray matchingType, CalreroParsedFrame.FrameTypes type, long alignment) closestAlignment = default;
                var closestDistance = long.MaxValue;
                foreach (var sequence in _FrameSequences)
                {
                    if (sequence.Value == CalreroParsedFrame.FrameTypes.Audio)
                    {
                        continue;   
                    }
                    var alignment = DistanceBetween.Find(stream, frameStartOffset, 700, sequence.Key);
                    if (alignment >= 0 && alignment < closestDistance)
                    {
                        closestDistance = alignment;
                        closestAlignment = (sequence.Key, sequence.Value, alignment);
                    }
                }

                // When no sequence is found the tuple keeps its default value, which this check
                // detects.
                if (closestAlignment.matchingType == default(FuzzyByteArray)
                    && closestAlignment.type == default
                    && closestAlignment.alignment == 0)
                {
                    throw new InvalidDataException("Could not determine frame type; no known start sequence found within search window.");
                }

                frameType = closestAlignment.type;
            }
            
            var frame = BuildFrame(stream, frameType, searchPosition, frameStartOffset);
            if (frame.FrameType == CalreroParsedFrame.FrameTypes.Audio)
            {
                // Must run after BuildFrame because the 48 kHz case trims the FrameLength that
                // BuildFrame computed.
                AssignAudioHeader(frame, matchingBytes);
            }
            
            // Audio and video frames sharing a stream index go into separate lists because the
            // audio flag is part of the key.
            var streamKey = (frame.StreamIndex, IsAudio: frame.FrameType == CalreroParsedFrame.FrameTypes.Audio);
            if (!streamFrameMapping.ContainsKey(streamKey))
            {
                streamFrameMapping[streamKey] = [];
            }
            streamFrameMapping[streamKey].Add(frame);

            // Jump straight to the end of this frame in case the next frame indicator appears mid-frame.
            stream.Position = frame.EndOfVideo!.Value;
            var nextIndicator = FindNextFrameIndicator(stream, stream.Position);
            if (nextIndicator < 0)
            {
                break;
            }
            stream.Position = nextIndicator;
            // searchPosition must hold an indicator offset, since both BuildFrame and the +16
            // audio check measure from it.
            searchPosition = nextIndicator;
        }
        
        return streamFrameMapping;
    }
}

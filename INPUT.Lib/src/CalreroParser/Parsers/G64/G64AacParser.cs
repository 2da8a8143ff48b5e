/*
 * Turns RTP-carried AAC audio from G64 frames into a sequence of AAC headers and payloads, and
 * sets up an MP4 writer for them. The constructor settles one shared audio header before any
 * parsing. It tries, in order, an MPEG4-GENERIC rate and channel text near the file start, then
 * the first usable RTP payload in the frames, then a fixed default. Parse uses that header for
 * payloads that carry none of their own, and ConfigureOutput takes its sample rate and channel
 * count from it.
 */
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal partial record G64AacParser : G64RtpParser
{
    private readonly CalreroParsedSegmentType segmentType = CalreroParsedSegmentType.Audio;

    public G64AacParser(BinaryReader reader, IReadOnlyList<G64Frame> frames) : base(reader, frames)
    {
        // Stops at the first packet whose payload type isn't 103 and returns its parsed header, or
        // null if that payload doesn't parse; no later frame is tried after that packet.
        static AacHeader? ParseFrames(BinaryReader reader, IReadOnlyList<G64Frame> frames)
        {
            var radioStream = reader.BaseStream;
            Memory<byte> frameBuffer = new();

            foreach (var frame in frames)
            {
                // The buffer only grows, so one allocation serves every frame of equal or smaller
                // size; the packet scan below is sliced to the bytes actually read.
                if (frameBuffer.Length < frame.DataLength)
                    frameBuffer = new byte[(int)frame.DataLength];

                radioStream.Position = frame.DataOffset;

                foreach (var (rtpPacket, data) in Packets(frameBuffer[..radioStream.Read(frameBuffer.Span[..(int)frame.DataLength])]))
                {
                    if (rtpPacket.PayloadType == 103) continue;

                    var configuration = data.Slice(4); // AU Header

                    return AacHeader.TryParse(configuration.Span, out var header) ? header : null;
                }
            }

            return default;
        }

        Header = ParseHeader(reader) ?? ParseFrames(reader, frames) ?? new(0, 16000, 1);
    }

    private static ReadOnlyMemory<byte> Mpeg4Generic { get; } = "MPEG4-GENERIC/"u8.ToArray();

    public override CalreroParsedSegmentType SegmentType => segmentType;

    private AacHeader Header { get; }

    protected sealed override IEnumerable<ReadOnlyMemory<byte>> Parse(G64Frame frame, ReadOnlyMemory<byte> data)
    {
        foreach (var (rtpPacket, payload) in Packets(data))
        {
            if (rtpPacket.PayloadType == 103) continue;

            var configuration = payload.Slice(4); // AU Header

            // A payload that already parses as a header is passed through as is. Otherwise a copy
            // of Header, with Length set to this payload's byte count, is emitted first, so each
            // payload reaches the writer preceded by a header.
            if (AacHeader.TryParse(configuration.Span, out _))
            {
                yield return configuration;
            }
            else
            {
                yield return (byte[])(Header with { Length = configuration.Length });

                yield return configuration;
            }
        }
    }

    private static AacHeader? ParseHeader(BinaryReader reader)
    {
        // Only the first 65536 bytes are searched; a negative distance means the text wasn't
        // found, and a found distance is used directly as the stream position.
        var distance = DistanceBetween.Find(reader.BaseStream, 0, 65536, Mpeg4Generic.ToArray());

        if (distance < 0)
        {
            return default;
        }
        reader.BaseStream.Position = distance;

        string configurationSegment = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(32));

        var match = Mpeg4GenericPattern().Match(configurationSegment);

        // Either group may match empty text, in which case int.TryParse fails and no header is
        // returned.
        if (match is { Success: true } && int.TryParse(match.Groups[1].Value, out int sampleRate) && int.TryParse(match.Groups[2].Value, out int channelCount))
        {
            return new AacHeader
            {
                SampleRate = sampleRate,
                ChannelCount = channelCount,
            };
        }

        return default;
    }

    public override IG64FrameWriter ConfigureOutput(Stream output)
    {
        FormatContext? context = null;

        try
        {
            context = new(global::Norderio.Ffmpeg.Format.OutputFormat.Mp4, output, false);
            // Channel counts other than 1 or 2 pass a null layout.
            context.AddAudioStream(Codec.Encoder(CodecId.Aac), Header.SampleRate, Header.ChannelCount switch
            {
                1 => ChannelLayout.Mono,
                2 => ChannelLayout.Stereo,
                _ => default(ChannelLayout?),
            });
            context.WriteHeader();

            var writer = new FfmpegContextWriter(context);
            // Clearing the local hands ownership of the context to the writer, so the finally
            // block disposes it only when setup threw before this point.
            context = null;

            return writer;
        }
        finally
        {
            context?.Dispose();
        }
    }

    [GeneratedRegex("^MPEG4-GENERIC/(\\d*)/(\\d*)\\s")]
    private static partial Regex Mpeg4GenericPattern();
}

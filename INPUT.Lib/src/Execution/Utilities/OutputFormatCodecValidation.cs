/*
 * Decides whether a forced output format can hold the codecs of streams that are copied without
 * re-encoding. CheckSupport finds the force-codec modifier on the single output, works out which
 * of video and audio are set to "copy", and collects those input codecs. Without map labels it
 * opens every input; with map labels it resolves each label to one stream. It returns null when
 * nothing is forced or no codec is found, otherwise the format's verdict. Input read errors are
 * logged and add no codec.
 */
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Utilities;

public class OutputFormatCodecValidation(ILogger<OutputFormatCodecValidation> logger) : IOutputFormatCodecValidation
{
    private ILogger<OutputFormatCodecValidation> Logger { get; } = logger;

    public bool? CheckSupport(ArgumentsContainer arguments)
    {
        // SingleOrDefault throws if more than one OutputArgument exists. A missing output makes
        // forceCodec null.
        var output = arguments.GetOptions<OutputArgument>()
            .SingleOrDefault();
        var forceCodec = output?.ModifierArguments
            .OfType<ForceOutputCodecArgument>()
            .FirstOrDefault();

        if (forceCodec == null)
        {
            return null;
        }

        var copiedStreams = CopiedStreams(output!.ModifierArguments);
        var codecs = new HashSet<CodecId>(
            InputCodecs(arguments.GetOptions<IOption>(), copiedStreams));

        // An empty codec set leaves the answer undecided (null) rather than true.
        if (codecs.Count == 0)
        {
            return null;
        }

        // Assumes the forced value holds an OutputFormat; any other value would fail the cast.
        var format = (OutputFormat)forceCodec!.Value!;

        return format.Supports(codecs);
    }

    /// <summary>
    /// Only the literal "copy" counts, and video and audio are judged independently. For example,
    /// vcodec copy with acodec aac yields Video only.
    /// </summary>
    protected static StreamTypes CopiedStreams(IList<IOption> modifiers)
    {
        var streamTypes = StreamTypes.Unknown;
        var videoCodec = modifiers.OfType<VideoCodecArgument>().SingleOrDefault();

        if (videoCodec != null && videoCodec.Value == "copy")
        {
            streamTypes |= StreamTypes.Video;
        }

        var audioCodec = modifiers.OfType<AudioCodecArgument>().SingleOrDefault();

        if (audioCodec != null && audioCodec.Value == "copy")
        {
            streamTypes |= StreamTypes.Audio;
        }

        return streamTypes;
    }

    public virtual IEnumerable<CodecId> InputCodecs(IEnumerable<IOption> arguments, StreamTypes streamTypes)
    {
        // Materialised because the arguments are scanned for map labels, inputs and, later, by
        // index.
        var array = arguments.ToArray();
        MapLabelArgument[] mapArgs = [.. array.OfType<MapLabelArgument>()];

        return mapArgs switch
        {
            _ when mapArgs.Length == 0
            => array
                .OfType<IFfmpegInputArgument>()
                .Select(x => x.InputFormat)
                .SelectMany(x =>
                {
                    try
                    {
                        using var format = new FormatContext(x);
                        // ToList runs the query while the FormatContext is still open, before the
                        // using disposes it.
                        return format.Streams
                            .Select(s => s.CodecParameters)
                            .Where(s =>
                                streamTypes.HasFlag(StreamTypes.Video) &&
                                    s.CodecType == Norderio.Ffmpeg.Util.MediaType.Video ||
                                streamTypes.HasFlag(StreamTypes.Audio) &&
                                    s.CodecType == Norderio.Ffmpeg.Util.MediaType.Audio)
                            .Select(s => s.CodecId)
                            .ToList();
                    }
                    catch (InvalidDataException e)
                    {
                        // Only InvalidDataException is caught here; InputCodec, by contrast,
                        // catches every exception.
                        Logger.LogError(e, "Could not determine codec for input {input}", x);

                        return [];
                    }
                }),
            _ => mapArgs.Select(mp =>
            {
                // Isolates the audio bit, while the switch below tests the video bit. A label
                // matching a requested copied type yields its codec; anything else becomes None
                // and is filtered out.
                var requestedType = streamTypes & StreamTypes.Audio;

                return (streamTypes & StreamTypes.Video) switch
                {
                    StreamTypes.Video when mp.Label is StreamInputLinkLabel { StreamTypes: StreamTypes.Video }
                        => InputCodec(array, mp),
                    _ when requestedType is StreamTypes.Audio &&
                        mp.Label is StreamInputLinkLabel { StreamTypes: StreamTypes.Audio }
                        => InputCodec(array, mp),
                    _ => CodecId.None
                };
            }).Where(codec => codec is not CodecId.None)
        };
    }

    /// <summary>
    /// InputFileIndex picks among the IFfmpegInputArgument options in order, and InputStreamIndex
    /// picks the stream within that file.
    /// </summary>
    public virtual CodecId InputCodec(IEnumerable<IOption> arguments, MapLabelArgument map)
    {
        if (map is not { Label: StreamInputLinkLabel label })
        {
            return CodecId.None;
        }

        try
        {
            using var format = new FormatContext(arguments.OfType<IFfmpegInputArgument>().ElementAt(label.InputFileIndex).InputFormat);
            var streams = format.Streams;
            var stream = streams[label.InputStreamIndex];
            var codec = stream.CodecParameters;

            return codec.CodecId;
        }
        catch (Exception ex)
        {
            // Any failure, such as an index out of range or an unreadable input, is logged and
            // returns None, which InputCodecs drops.
            Logger.LogError(ex, "Could not determine codec for map label {label}", map.Value);

            return CodecId.None;
        }
    }
}

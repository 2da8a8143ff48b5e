/*
 * Carves .synav files into new files in the temporary directory: files matching "_1" or "_2"
 * become one video stream and "_4" files become one audio stream. The private Carve parses each
 * file's index, writes headers, then walks the frames in id order. For each frame it yields a
 * frame record and then calls a copy callback that writes the frame's bytes to the shared output.
 * The public Carve drives that lazy sequence with ToList while the output is still open, so all
 * writing happens there.
 */
using System.Buffers.Binary;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Synetics;

public class SyneticsParser : ISyneticsParser
{
    private static ReadOnlyMemory<byte> WAVIdentifier { get; } = new byte[] { 0x32, 0x02, 0x0B, 0x30, 0x32, 0x4D };
    private static ReadOnlyMemory<byte> SampleRate24000Identifier { get; } = new byte[] { 0x02, 0x00, 0x00, 0x01 };

    public IReadOnlyList<CalreroParsedSegment> Carve(IEnumerable<FileInfo> files, FormatCarvingOptions options)
    {
        var                         results        = new List<CalreroParsedSegment>();
        IReadOnlyList<FileInfo>     syneticsVideo  = [.. from x in files where Regex.IsMatch(x.Name, @"_[12].synav", RegexOptions.IgnoreCase) select x];
        IReadOnlyList<FileInfo>     syneticsAudio  = [.. from x in files where Regex.IsMatch(x.Name, @"_4.synav", RegexOptions.IgnoreCase) select x];

        if (syneticsVideo is not { Count: 0 })
        {
            var file = options.TemporaryDirectory.NewRandomFile();
            using var output = file.OpenWrite();

            var result = new CalreroParsedSegment
            {
                FileLocation = file.FullName,
                SegmentType  = CalreroParsedSegmentType.Video,
                Frames = Carve(syneticsVideo, output,
                        (reader, frame) =>
                        {
                            // Each frame is a run of 4-byte NAL lengths, each followed by its
                            // data, read from Offset+4 up to Offset+Length. For example, with
                            // Offset 1000, Length 50 and a first NAL length of 20, bytes 1008-1027
                            // are copied and the next length is read at 1028. The loop ends only
                            // if CopyTo moves the position past the copied bytes.
                            while (reader.BaseStream.Position < frame.Offset + frame.Length)
                            {
                                var nalLength = reader.ReadInt32();
                                if (nalLength < 0 || nalLength > reader.BaseStream.Length - reader.BaseStream.Position)
                                    throw new InvalidDataException("NAL length exceeds the remaining file data.");
                                output.Write(NalHeader.Indicator.Span);
                                reader.BaseStream.CopyTo(output, reader.BaseStream.Position, nalLength);
                            }
                        })
                    .ToList(),
            };

            results.Add(result);
        }

        if (syneticsAudio is not { Count: 0 })
        {
            var file = options.TemporaryDirectory.NewRandomFile();
            using var output = file.Create();
            // Because it is declared after output, it is disposed before output.
            using var audioStream = AudioHeader(output, syneticsAudio, out var isAac);
            // Only the first audio file sets the sample rate used in every AAC header.
            var sampleRate = GetSampleRate(syneticsAudio[0]);

            var result = new CalreroParsedSegment
            {
                FileLocation = file.FullName,
                SegmentType  = CalreroParsedSegmentType.Audio,
                Frames = Carve(syneticsAudio, output,
                        (reader, frame) =>
                        {
                            // In AAC mode each frame gets its own header sized from its length. In
                            // WAV mode frames are copied raw.
                            if (isAac)
                                output.Write(
                                    (byte[])new AacHeader(frame.Length)
                                    {
                                        SampleRate = sampleRate,
                                    });

                            reader.BaseStream.CopyTo(output, frame.Offset + 4, frame.Length);
                        })
                    .ToList(),
            };

            results.Add(result);
        }

        return results;
    }

    private static IEnumerable<CalreroParsedFrame> Carve(IEnumerable<FileInfo> files, Stream output,
        Action<BigEndianReader, SyneticsFrame>                               copyFrame)
    {
        // Only .synav files are kept. They are grouped by the name that the pattern's name group
        // extracts, and the groups are handled in case-insensitive key order.
        var fileGroups = (from x in files
            where string.Equals(".synav", x.Extension, StringComparison.OrdinalIgnoreCase)
            group x by SyneticsAggregate.FileNamePattern()
                .Replace(x.Name, "${name}")
            into g
            select g)
            .OrderBy(g => g.Key, StringComparer.OrdinalIgnoreCase);

        foreach (var fileGroup in fileGroups)
        {
            // One read stream is opened per file when first needed and reused for all of that
            // file's frames. All of them are disposed when the group finishes.
            using var streams  = new DisposingDictionary<FileInfo, Stream>();
            IReadOnlyList<SyneticsIndex> syneticsFiles = [.. from f in fileGroup select SyneticsIndex.Parse(f)];

            // Write headers
            syneticsFiles
               .ForEach(x =>
               {
                   // All of the group's headers are written before its first frame, and only "_1"
                   // files have a non-empty one.
                   output.Write(x.Header.Span);
               });

            // Order every frame by file id.
            IReadOnlyList<(FileInfo File, SyneticsFrame Frame)> frameFiles = [.. from x in syneticsFiles
                from f in x.Frames
                select (x.File, f)
                into x
                orderby x.f.Id
                select x];

            // Frames from every file in the group are merged and sorted by Id. LINQ ordering is
            // stable, so equal ids keep their file order.
            foreach (var (file, frame) in frameFiles)
            {
                var stream = streams.GetOrAdd(file, f => f.OpenRead());
                using var reader =  new BigEndianReader(stream, Encoding.Unicode, true);
                stream.Position = frame.Offset + 4;

                // Report location and timestamp
                yield return new CalreroParsedFrame
                {
                    OriginalOffset = stream.Position,
                    BytePosition = output.Position,
                    FrameLength    = (uint)frame.Length,
                    Timestamp      = frame.Timestamp,
                };

                // This runs only when the consumer asks for the next item, so BytePosition holds
                // the output position before this frame is written. The final MoveNext made by
                // ToList writes the last frame.
                copyFrame(reader, frame);
            }
        }
    }

    private static bool IsWav(FileInfo file)
    {
        using var stream = file.OpenRead();
        return stream.MatchesPattern(WAVIdentifier.Span, 7);
         
    }

    private static int GetSampleRate(FileInfo audioFile)
    {
        using var stream = audioFile.OpenRead();
        return stream.MatchesPattern(SampleRate24000Identifier.Span, 33) ? 24000 : 32000;
    }

    private static BinaryWriter AudioHeader(Stream stream, IReadOnlyList<FileInfo> audioFiles, out bool isAac)
    {
        // A single file that fails IsWav switches the whole audio stream to AAC headers.
        isAac = !audioFiles.All(IsWav);

        // The WAV path wraps output in a WaveStreamWriter, while the AAC path returns a plain
        // BinaryWriter.
        if (!isAac) return new WaveStreamWriter(stream, new WavHeader(WavFormat.Mpeg, 1, 8000, 4));

        return new BinaryWriter(stream);
    }
}

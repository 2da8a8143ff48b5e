/*
 * Reads the RIFF/WAVE headers of segment files on disk, merges them into one header for the joined
 * audio, and writes such a header to a stream. ConcatenateWAVHeader calls ReadWAVHeader for each
 * segment. The first segment's header becomes the base, and later WAV segments must match its
 * format fields and add their sizes to it. WriteWavHeader writes the header fields in RIFF order,
 * and RiffSize is written exactly as the caller set it.
 */
using System.Text;
using INPUT.Lib.CalreroParser.Parsers.Blk.Models;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.Blk;

internal class BlkAudioHelper
{
    private readonly ILogger _Logger;
    
    public BlkAudioHelper(ILogger logger)
    {
        _Logger = logger;
    }

    public AudioHeaderInfo ConcatenateWAVHeader(IEnumerable<CalreroParsedSegment> audioSegments)
    {
        AudioHeaderInfo mergedWAVHeader = new AudioHeaderInfo();

        foreach (CalreroParsedSegment segment in audioSegments)
        {
            AudioHeaderInfo currentHeader = ReadWAVHeader(segment);

            if (currentHeader.IsWavFormat)
            {
                // Compares the segment against the first one by reference, so for segments A, B
                // and C, A's header is taken whole and the sizes from B and C are added onto it.
                if (ReferenceEquals(segment, audioSegments.First()))
                {
                    mergedWAVHeader = currentHeader;
                }
                else
                {
                    // Only these four fields must match, so AvgBytesPerSec and BlockAlign always
                    // come from the first header.
                    if (mergedWAVHeader.FormatTag != currentHeader.FormatTag
                        || mergedWAVHeader.Channels != currentHeader.Channels
                        || mergedWAVHeader.SamplesPerSec != currentHeader.SamplesPerSec
                        || mergedWAVHeader.BitsPerSample != currentHeader.BitsPerSample)
                        throw new InvalidOperationException("Incompatible audio headers detected. unable to merge.");

                    // sum up data
                    mergedWAVHeader.DataSize += currentHeader.DataSize;
                    // For example, data sizes of 1000 and 500 bytes merge into a DataSize of 1500.
                    mergedWAVHeader.FactSampleCount += currentHeader.FactSampleCount;
                }
            }
        }
        return mergedWAVHeader;
    }
    public AudioHeaderInfo ReadWAVHeader(CalreroParsedSegment segment)
    {
        // Each call opens the file on its own and disposes it on return.
        using var stream = File.OpenRead(segment.FileLocation);
        using var br = new BinaryReader(stream);

        AudioHeaderInfo header = new();

        // RIFF
        if (new string(br.ReadChars(4)) != "RIFF" || br.ReadUInt32() == 0 || new string(br.ReadChars(4)) != "WAVE")
        {
            _Logger.LogWarning("Invalid WAV file: missing RIFF/WAVE headers in file {}", segment.FileLocation);
            // The header comes back with IsWavFormat false, so ConcatenateWAVHeader leaves this
            // segment out.
            return header; // invalid
        }
        header.IsWavFormat = true;

        // subchunk loop
        while (br.BaseStream.Position + 8 <= br.BaseStream.Length)
        {
            string chunkID = new string(br.ReadChars(4));
            uint chunkSize = br.ReadUInt32();
            // The end of the chunk is computed before its body is read, so the reset below lands
            // on the next chunk however many bytes the case consumed.
            long nextChunkPos = br.BaseStream.Position + chunkSize;

            switch (chunkID)
            {
                case "fmt ":
                    ReadWAVFmtChunk(br, ref header, chunkSize);
                    break;
                case "fact":
                    // FactSize is set to 4 rather than to chunkSize.
                    header.FactSize = 4;
                    header.FactSampleCount = br.ReadUInt32();
                    break;
                case "data":
                    header.DataSize = chunkSize;
                    // HeaderLength is the offset of the first PCM byte: 44 for a 16-byte fmt chunk
                    // with no fact chunk (12 + 24 + 8).
                    header.HeaderLength = br.BaseStream.Position;
                    br.BaseStream.Seek(chunkSize, SeekOrigin.Current); // skip PCM data
                    break;
                default:
                    br.BaseStream.Seek(chunkSize, SeekOrigin.Current); // skip unknown chunks
                    break;
            }

            br.BaseStream.Position = nextChunkPos;
        }

        return header;
    }
    private static void ReadWAVFmtChunk(BinaryReader br, ref  AudioHeaderInfo header, uint chunkSize)
    {
        header.FmtSize = chunkSize;
        header.FormatTag = br.ReadUInt16();
        header.Channels = br.ReadUInt16();
        header.SamplesPerSec = br.ReadUInt32();
        header.AvgBytesPerSec = br.ReadUInt32();
        header.BlockAlign = br.ReadUInt16();
        header.BitsPerSample = br.ReadUInt16();

        // A chunkSize of 16 reads no extension, 18 reads only ExtraSize, and 40 reads ExtraSize
        // plus 22 bytes.
        int extraBytes = (int)(chunkSize - 16);
        if (extraBytes >= 2)
        {
            header.ExtraSize = br.ReadUInt16();
            extraBytes -= 2;
            if (extraBytes > 0)
                header.ExtraBytes = br.ReadBytes(extraBytes);
        }
    }
    public static void WriteWavHeader(Stream outputStream, AudioHeaderInfo header, bool closeStream= false)
    {
        // keep the inner stream open unless asked to close it
        using var bw = new BinaryWriter(outputStream, Encoding.Default, !closeStream);
        // Writes the characters without the length prefix that BinaryWriter.Write(string) would
        // add, so each tag takes up exactly four bytes.
        void WriteString(string value)
        {
            bw.Write(value.ToCharArray());
        }

        // RIFF chunk
        WriteString("RIFF");
        bw.Write(header.RiffSize);
        WriteString("WAVE");

        // fmt subchunk
        WriteString("fmt ");
        bw.Write(header.FmtSize);
        bw.Write(header.FormatTag);
        bw.Write(header.Channels);
        bw.Write(header.SamplesPerSec);
        bw.Write(header.AvgBytesPerSec);
        bw.Write(header.BlockAlign);
        // The cast keeps the field at two bytes.
        bw.Write((ushort)header.BitsPerSample);
        // Mirrors the reader: the extension is written only when FmtSize is 18 or more.
        if (header.FmtSize >= 18)
        {
            bw.Write(header.ExtraSize);
            bw.Write(header.ExtraBytes);
        }

        // fact subchunk
        WriteString("fact");
        // The fact chunk is always written, even when the source files had none.
        bw.Write(header.FactSize);
        bw.Write(header.FactSampleCount);

        // data subchunk
        WriteString("data");
        // Output stops after the data size, and the caller must write the PCM bytes next.
        bw.Write(header.DataSize);
    }
}

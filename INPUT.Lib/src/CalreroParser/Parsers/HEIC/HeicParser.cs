/*
 * Converts a HEIC file's primary image into an uncompressed 24-bit BMP in the temporary directory
 * and reports it as one image segment. Parse hands off to ProcessImage, which loads the native
 * library, opens the file with LibHeifSharp and calls WriteOutputImage. WriteOutputImage picks an
 * interleaved chroma layout, decodes the image and routes the pixel plane to one of four
 * per-layout copy methods. Those walk the pixels bottom row first through Pixels and push each
 * pixel through the Write(Color) extension. That extension emits BGR bytes and lets
 * BitmapStreamWriter pad each row and patch the file size when it is disposed.
 */
using System.Drawing;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.Native;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using LibHeifSharp;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.HEIC;

public class HeicParser : IFileFormat
{
    public const string FormatName = "HEIC";
    private const string ImageExtension = ".bmp";
    private readonly ILogger<HeicParser> _Logger;

    public HeicParser(ILogger<HeicParser> logger)
    {
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public string Name => FormatName;

    public IEnumerable<string> KnownExtensions => ["heic"];

    public bool Supports(Stream stream)
    {
        // Matches the ASCII brand heic, passing 8, the byte offset where an ISO base media file's
        // ftyp box holds its major brand.
        return stream.MatchesPattern("heic"u8, 8);
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        var inputFile = nodeData.FilePath;
        // The random file name only seeds the output path; ProcessImage swaps its extension for
        // .bmp, so the file actually written is a sibling path.
        var outputFile = options.TemporaryDirectory.NewRandomFile().FullName;
        return Task.FromResult(ProcessImage(inputFile, outputFile));
    }

    private CalreroParseResult ProcessImage(string inputFile, string outputFile)
    {
        // Must run before the first HeifContext is created, so the native libraries are in place;
        // later calls return at once.
        HeicLibrary.Initialize(_Logger);
        outputFile = Path.ChangeExtension(outputFile, ImageExtension);
        var result = new CalreroParseResult(inputFile, null);
        var decodingOptions = new HeifDecodingOptions
        {
            ConvertHdrToEightBit = true
        };
        // Any decoding or writing failure is logged and returns ErrorEncountered with no segments.
        try
        {
            using var context = new HeifContext(inputFile);
            using var imageHandle = context.GetPrimaryImageHandle();
            WriteOutputImage(imageHandle, decodingOptions, outputFile);
        }
        catch (Exception exception)
        {
            _Logger.LogError(exception, "Could not parse Heic image: {message}", exception.Message);
            result.Status = CalreroParseResult.ParseResultStatus.ErrorEncountered;
            return result;
        }

        // Reached only when decoding and writing succeed; the result then holds exactly one Image
        // segment pointing at the .bmp.
        result.ParsedSegments.Add(new CalreroParsedSegment
        {
            SegmentType = CalreroParsedSegmentType.Image,
            FileLocation = outputFile
        });
        result.Status = CalreroParseResult.ParseResultStatus.Success;
        return result;
    }

    private static void WriteOutputImage(HeifImageHandle imageHandle, HeifDecodingOptions decodingOptions, string outputPath)
    {
        var hasAlpha = imageHandle.HasAlphaChannel;
        // Eight-bit sources decode to 8-bit RGB or RGBA, and deeper sources do too when
        // ConvertHdrToEightBit is set, so a 10-bit image without alpha and with conversion on
        // becomes InterleavedRgb24; otherwise 48- or 64-bit layouts are chosen in the machine's
        // byte order.
        var chroma = imageHandle switch
        {
            { BitDepth: 8 } => hasAlpha ? HeifChroma.InterleavedRgba32 : HeifChroma.InterleavedRgb24,
            _ when decodingOptions is { ConvertHdrToEightBit: true } => hasAlpha
                ? HeifChroma.InterleavedRgba32
                : HeifChroma.InterleavedRgb24,
            _ when BitConverter.IsLittleEndian => hasAlpha ? HeifChroma.InterleavedRgba64LE : HeifChroma.InterleavedRgb48LE,
            _ => hasAlpha ? HeifChroma.InterleavedRgba64BE : HeifChroma.InterleavedRgb48BE
        };

        using var image = imageHandle.Decode(HeifColorspace.Rgb, chroma, decodingOptions);
        // The usings dispose in reverse order, so the writer patches the BMP size field while the
        // file stream is still open.
        using var stream = File.OpenWrite(outputPath);
        // The constructor writes the 54-byte header, so pixel data starts right after it.
        using var writer = new BitmapStreamWriter(stream, image.Width, image.Height);
        switch (chroma)
        {
            case HeifChroma.InterleavedRgb24:
                EightBitRgb(image, writer);
                break;
            case HeifChroma.InterleavedRgba32:
                EightBitRgba(image, writer);
                break;
            case HeifChroma.InterleavedRgb48LE:
            case HeifChroma.InterleavedRgb48BE:
                SixteenBitRgb(image, writer);
                break;
            case HeifChroma.InterleavedRgba64LE:
            case HeifChroma.InterleavedRgba64BE:
                SixteenBitRgba(image, writer, imageHandle.BitDepth);
                break;
            default:
                throw new InvalidOperationException("Unsupported HeifChroma value.");
        }
    }

    /// <summary>
    /// Copies 4-byte RGBA pixels, with y*stride locating the row because plane rows can be longer
    /// than width*4. Premultiplied colors are divided back by alpha: alpha 0 gives black, alpha 255
    /// leaves them unchanged, and c=64 with alpha 128 gives round(127.5)=128. Alpha goes into the
    /// Color, but only B, G and R are written, so the BMP drops it.
    /// </summary>
    private static unsafe HeifImage EightBitRgba(HeifImage image, BinaryWriter writer)
    {
        var plane = image.GetPlane(HeifChannel.Interleaved);
        var isPremultipliedAlpha = image.IsPremultipliedAlpha;
        var dataBegin = (byte*)plane.Scan0;
        var stride = plane.Stride;
        foreach (var (x, y) in plane.Pixels())
        {
            var rowStart = dataBegin + (y * stride) + (x * 4);
            var (r, g, b) = isPremultipliedAlpha
                ? rowStart[3] switch
                {
                    0 => ((byte)0, (byte)0, (byte)0),
                    255 => (rowStart[0], rowStart[1], rowStart[2]),
                    var alpha => (
                        Uncompute8BitColorComponent(rowStart[0], alpha),
                        Uncompute8BitColorComponent(rowStart[1], alpha),
                        Uncompute8BitColorComponent(rowStart[2], alpha)
                    )
                }
                : (rowStart[0], rowStart[1], rowStart[2]);
            var pixel = Color.FromArgb(rowStart[3], r, g, b);
            writer.Write(pixel);
        }

        return image;

        static byte Uncompute8BitColorComponent(byte c, byte alpha)
            => (byte)Math.Min(MathF.Round(c * 255f / alpha), 255f);
    }

    /// <summary>
    /// Copies 3-byte RGB pixels unchanged, using the stride to step between rows.
    /// </summary>
    private static unsafe HeifImage EightBitRgb(HeifImage image, BinaryWriter writer)
    {
        var plane = image.GetPlane(HeifChannel.Interleaved);
        var dataBegin = (byte*)plane.Scan0;
        var stride = plane.Stride;
        foreach (var (x, y) in plane.Pixels())
        {
            var currentPixel = dataBegin + (y * stride) + (x * 3);
            var pixel = Color.FromArgb(currentPixel[0], currentPixel[1], currentPixel[2]);
            writer.Write(pixel);
        }

        return image;
    }

    /// <summary>
    /// Divides a premultiplied 8-bit component by alpha/255 and clamps the result, so c=200 with
    /// alpha 100 gives 510, clamped to 255; callers handle alpha 0 themselves, since it would
    /// divide by zero.
    /// </summary>
    internal static byte Uncompute8BitColorComponent(byte c, byte alpha)
        => (byte)Math.Min(MathF.Round(c * 255f / alpha), 255f);

    /// <summary>
    /// Uncompute a premultiplied color component.
    /// </summary>
    /// <param name="c">The color component to uncompute.</param>
    /// <param name="alpha">The alpha value used to premultiply the color component.</param>
    /// <param name="maxChannelValue">The maximum value for a channel.</param>
    /// <param name="maxChannelValueFloat">The same as <paramref name="maxChannelValue"/> but as a float.</param>
    /// <returns>The uncomputed value of the color component.</returns>
    internal static ushort Uncompute16BitColorComponent(ushort c, ushort alpha, int maxChannelValue, float maxChannelValueFloat)
        => (ushort)Math.Min(MathF.Round(c * maxChannelValueFloat / alpha), maxChannelValue);


    /// <summary>
    /// The maximum channel value comes from the source bit depth, so 10 bits gives 1023. Alpha
    /// equal to that maximum, or alpha 0, skips the division; otherwise c=300 with alpha 600 scales
    /// to round(511.5)=512.
    /// </summary>
    private static unsafe HeifImage SixteenBitRgba(HeifImage image, BinaryWriter writer, int bitDepth)
    {
        var plane = image.GetPlane(HeifChannel.Interleaved);
        var isPremultipliedAlpha = image.IsPremultipliedAlpha;
        var dataBegin = (byte*)plane.Scan0;
        var stride = plane.Stride;
        var maxChannelValue = (1 << bitDepth) - 1;
        var maxChannelValueFloat = maxChannelValue;
        foreach (var (x, y) in plane.Pixels())
        {
            var row = dataBegin + (y * stride) + (x * 4);
            var rowStart = (ushort*)row;
            var (r, g, b) = isPremultipliedAlpha switch
            {
                true when rowStart[3] == maxChannelValue => (rowStart[0], rowStart[1], rowStart[2]),
                true when rowStart[3] == 0 => (0, 0, 0),
                true
                    => (
                        Uncompute16BitColorComponent(rowStart[0], rowStart[3], maxChannelValue, maxChannelValueFloat),
                        Uncompute16BitColorComponent(rowStart[1], rowStart[3], maxChannelValue, maxChannelValueFloat),
                        Uncompute16BitColorComponent(rowStart[2], rowStart[3], maxChannelValue, maxChannelValueFloat)
                    ),
                _ => (rowStart[0], rowStart[1], rowStart[2])
            };
            var pixel = Color.FromArgb(rowStart[3], r, g, b);
            writer.Write(pixel);
        }


        return image;
    }

    /// <summary>
    /// Reads three 16-bit components at the computed pointer and passes them to Color.FromArgb as
    /// R, G and B.
    /// </summary>
    private static unsafe HeifImage SixteenBitRgb(HeifImage image, BinaryWriter writer)
    {
        var plane = image.GetPlane(HeifChannel.Interleaved);
        var dataBegin = (byte*)plane.Scan0;
        var stride = plane.Stride;
        foreach (var (x, y) in plane.Pixels())
        {
            var currentPixel = (ushort*)(dataBegin + (y * stride) + (x * 3));
            var pixel = Color.FromArgb(currentPixel[0], currentPixel[1], currentPixel[2]);
            writer.Write(pixel);
        }

        return image;
    }
}

/// <summary>
/// Streams a bottom-up 24-bit BMP. The constructor writes the 14-byte file header and the 40-byte
/// info header, each pixel is written as BGR followed by row padding at the end of each row, and
/// Dispose fills in the file size.
/// </summary>
internal class BitmapStreamWriter : BinaryWriter
{
    private readonly int _Width;
    private readonly int _RowPadding;
    private int _Column;

    public BitmapStreamWriter(Stream stream, int width, int height, bool leaveOpen = false)
        : base(stream, System.Text.Encoding.ASCII, leaveOpen)
    {
        _Width = width;
        // Rows are padded to a multiple of 4 bytes: width 5 gives 15 bytes, rounded up to 16, so 1
        // padding byte; width 4 needs none.
        _RowPadding = ((width * 3 + 3) & ~3) - (width * 3);
        // Header fields are written from offset 0, and Dispose relies on the size field sitting at
        // offset 2.
        stream.Position = 0;
        // The signature plus four zero bytes that hold the file size until Dispose writes it.
        Write("BM\0\0\0\0"u8);
        Write(0); // reserved
        Write(54); // offset of the pixel data
        Write(40); // DIB header (40 bytes after the header length)
        Write(width); // Width of image in pixels
        // A positive height marks rows as stored bottom-up, which is why Pixels yields the last
        // row first.
        Write(height); // Height of image in pixels
        Write((short)1); // always one in BMP
        Write((short)24); // BPP of 24
        Write(0); // BI_RGB which is no compression
        // BMP rows are padded to 4 bytes; the size includes that padding, which PadRowEnd writes
        // after the last pixel of each row.
        Write((width * 3 + _RowPadding) * height); // Size of the pixel data in bytes
        // Horizontal resolution, vertical resolution, colors used and important colors, all left
        // at zero.
        Write(0);
        Write(0);
        Write(0);
        Write(0);
    }

    private bool IsDisposed { get; set; }

    /// <summary>
    /// Must be called once after every pixel; after the width-th call it resets the counter and
    /// writes the row padding, so any pixel written without it throws the row count off.
    /// </summary>
    internal void PadRowEnd()
    {
        if (++_Column < _Width) return;
        _Column = 0;
        for (var i = 0; i < _RowPadding; i++) Write((byte)0);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // IsDisposed keeps a repeated Dispose from seeking and writing after the base writer
            // has closed the stream.
            if (!IsDisposed)
            {
                BaseStream.Position = 2; // Seek
                Write((int)BaseStream.Length); // File size
            }
        }

        IsDisposed = true;
        base.Dispose(disposing);
    }
}

internal static class HeifExtensions
{
    /// <summary>
    /// Yields (column, row) with rows from Height-1 down to 0 and columns left to right, matching
    /// BMP's bottom-up order; a 2x2 plane gives (0,1), (1,1), (0,0), (1,0).
    /// </summary>
    public static IEnumerable<(int Column, int Row)> Pixels(this HeifPlaneData imagePlane)
    {
        return Enumerable.Range(0, imagePlane.Height)
            .Reverse()
            .SelectMany(y => Enumerable.Range(0, imagePlane.Width), (y, x) => (x, y));
    }

    public static void Write(this BinaryWriter writer, Color pixel)
    {
        // BMP stores each pixel as blue, green, red; the alpha byte is never written.
        writer.Write(pixel.B);
        writer.Write(pixel.G);
        writer.Write(pixel.R);
        // Padding is added only for BitmapStreamWriter; other writers get bare BGR triples.
        if (writer is BitmapStreamWriter bitmapWriter) bitmapWriter.PadRowEnd();
    }
}

/*
 * Picks the first format that recognises a file or directory input, and supplies the standard
 * catalogue of formats built from a service provider. The order of `Formats` is the detection
 * priority. `DetectFormat` resolves the input path, flattens any format collections into their
 * member formats, and tests each format in turn. File formats share one read stream that is opened
 * lazily, and directory formats judge the node data itself. The shared stream is disposed when
 * detection ends, whether or not a format matched.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Norderio;
using INPUT.Lib.CalreroParser.Parsers.Airship;
using INPUT.Lib.CalreroParser.Parsers.Av3;
using INPUT.Lib.CalreroParser.Parsers.Avigilon;
using INPUT.Lib.CalreroParser.Parsers.Avr;
using INPUT.Lib.CalreroParser.Parsers.Baab;
using INPUT.Lib.CalreroParser.Parsers.Blk;
using INPUT.Lib.CalreroParser.Parsers.Bvms;
using INPUT.Lib.CalreroParser.Parsers.Carbon;
using INPUT.Lib.CalreroParser.Parsers.ClickIt;
using INPUT.Lib.CalreroParser.Parsers.Cryptovision;
using INPUT.Lib.CalreroParser.Parsers.DAT;
using INPUT.Lib.CalreroParser.Parsers.DAT_V2;
using INPUT.Lib.CalreroParser.Parsers.DCR;
using INPUT.Lib.CalreroParser.Parsers.DVT;
using INPUT.Lib.CalreroParser.Parsers.DXA;
using INPUT.Lib.CalreroParser.Parsers.EVF;
using INPUT.Lib.CalreroParser.Parsers.ExeClipPlayer;
using INPUT.Lib.CalreroParser.Parsers.ExeNex;
using INPUT.Lib.CalreroParser.Parsers.EXEUI;
using INPUT.Lib.CalreroParser.Parsers.FL4;
using INPUT.Lib.CalreroParser.Parsers.G64;
using INPUT.Lib.CalreroParser.Parsers.HEIC;
using INPUT.Lib.CalreroParser.Parsers.Media;
using INPUT.Lib.CalreroParser.Parsers.Mp4Hkmi;
using INPUT.Lib.CalreroParser.Parsers.Nov;
using INPUT.Lib.CalreroParser.Parsers.Ocularis;
using INPUT.Lib.CalreroParser.Parsers.OMC;
using INPUT.Lib.CalreroParser.Parsers.Panasonic;
using INPUT.Lib.CalreroParser.Parsers.Qbx;
using INPUT.Lib.CalreroParser.Parsers.Synetics;
using INPUT.Lib.CalreroParser.Parsers.Vicon;
using INPUT.Lib.CalreroParser.Parsers.Vision;
using INPUT.Lib.CalreroParser.Parsers.Valerus;
using INPUT.Lib.CalreroParser.Parsers.ViewCommander;
using INPUT.Lib.CalreroParser.Preprocessors;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using INPUT.Lib.CalreroParser.Parsers.Motorola;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// Built in format detection.
/// </summary>
public class FormatDetector : IFormatDetector
{
    /// <summary>
    /// Used only to log failures to open the file during detection.
    /// </summary>
    private readonly ILogger<FormatDetector> logger;

    /// <summary>
    /// The injected formats are copied into a list once, so `Formats` keeps the enumeration order
    /// seen at construction.
    /// </summary>
    public FormatDetector(IEnumerable<IFormat> formats,
        ILogger<FormatDetector> logger)
    {
        this.logger = logger;
        List<IFormat> lst = [];
        lst.AddRange(formats);
        Formats = lst;
    }

    /// <summary>
    /// Moving an entry changes which format wins when two would accept the same file, since
    /// detection stops at the first match. The file-format collection is resolved with
    /// `GetRequiredService`, which throws if it is not registered.
    /// </summary>
    public static IReadOnlyList<IFormat> StandardFormats(IServiceProvider sp) => new IFormat[]
    {
        DI.Create<NorderioMp4Format>(sp),
        DI.Create<Av3MetaXmlFormat>(sp),
        DI.Create<BlkParser>(sp),
        DI.Create<AirshipAggregate>(sp),
        DI.Create<OcularisAggregate>(sp),
        DI.Create<BaabAggregate>(sp),
        DI.Create<BvmsAggregate>(sp),
        DI.Create<SyneticsAggregate>(sp),
        DI.Create<ViconAggregate>(sp),
        DI.Create<MediaAggregate>(sp),
        DI.Create<ViewCommanderAggregate>(sp),
        DI.Create<ExeUiParser>(sp),
        DI.Create<ExeNexParser>(sp),
        DI.Create<CryptovisionParser>(sp),
        DI.Create<DxaParser>(sp),
        DI.Create<DVTParser>(sp),
        DI.Create<EvfFileParser>(sp),
        DI.Create<ClickItAggregate>(sp),
        DI.Create<ValerusParser>(sp),
        DI.Create<OmcAggregate>(sp),
        DI.Create<MotorolaAggregate>(sp),
        DI.Create<ViewCommanderVcaParser>(sp),
        DI.Create<ViewCommanderExeParser>(sp),
        DI.Create<PanasonicMp4Aggregate>(sp),
        DI.Create<QbxFormat>(sp),
        DI.Create<DATFormat>(sp),
        DI.Create<DatV2Parser>(sp),
        DI.Create<AvrParser>(sp),
        DI.Create<ExeClipPlayerParser>(sp),
        sp.GetRequiredService<IFileFormatCollection>(),
        DI.Create<Mp4HkmiFormat>(sp),
        DI.Create<AveFormat>(sp),
        DI.Create<CarbonArchiveFormat>(sp),
        DI.Create<Fl4FileFormat>(sp),
        DI.Create<NovFileFormat>(sp),
        DI.Create<Av3aFormat>(sp),
        DI.Create<Av3vFormat>(sp),
        DI.Create<Av3wFormat>(sp),
        DI.Create<G64xFormat>(sp),
        DI.Create<G64Format>(sp),
        DI.Create<VisionParser>(sp),
        DI.Create<Vsm4Parser>(sp),
        DI.Create<Sn40Parser>(sp),
        DI.Create<V23Parser>(sp),
        DI.Create<DcrFormat>(sp),
        DI.Create<HeicParser>(sp),
        DI.Create<KvfParser>(sp),
        DI.Create<PittasoftFormat>(sp),
        DI.Create<WatchGuardParser>(sp),
        DI.Create<VobDvdVtsParser>(sp),
        DI.Create<SecurusOggParser>(sp),
    };

    /// <inheritdoc />
    public IReadOnlyList<IFormat> Formats { get; }

    public IFormat? DetectFormat(BaseFileInputNodeData nodeData)
    {
        var path = nodeData.FilePath;
        // Marker inputs are detected by the video file they refer to, not by their own path.
        if (nodeData is MarkerInputNodeData mi)
        {
            path = mi.SourceVideoFilePath;
        }
        // When the path can't be resolved, no format is tried and the result is null.
        if (!PathHelper.TryGetInfo(path, out FileSystemInfo? fsi))
        {
            return null;
        }

        // Declared outside the try so the finally block can dispose whatever `Get` opened.
        Stream? stream = null;
        try
        {
            // Opens the file on first use and caches it in `stream`, so every file format shares
            // one handle. It returns null for a directory or a missing file. On an I/O or access
            // error it logs and returns null, and because nothing was cached, the next call tries
            // to open the file again.
            Stream? Get()
            {
                if (stream is not null)
                {
                    return stream;
                }
                if (fsi is not FileInfo fi || !fi.Exists)
                {
                    return null;
                }
                try
                {
                    var tmp = fi.OpenRead();
                    stream = tmp;
                    return tmp;
                }
                catch (Exception e) when (e is IOException or UnauthorizedAccessException)
                {
                    logger.LogError(e, "Couldn't open file when detecting format.");
                    return null;
                }
            }
            // Each collection is expanded where it sits in the list. For example, [A,
            // collection{B, C}, D] is tested as A, B, C, D. `FirstOrDefault` stops at the first
            // match and returns null when none match.
            return Formats.SelectMany(x => x is IFileFormatCollection ffc ? ffc.Formats : [x]).FirstOrDefault(x =>
            {
                switch (x)
                {
                    // With this pattern failing to open the stream is fallthrough to the next pattern.
                    case IFileFormat ff when Get() is { } s:
                        // A non-seekable stream rejects the format without calling `Supports`.
                        return s.CanSeek && ff.Supports(s);
                    // This case can also be reached by a format that is both a file and a
                    // directory format, when the stream could not be opened.
                    case IDirectoryFormat dir:
                        return dir.Supports(nodeData);
                    default:
                        return false;
                }
            });
        }
        finally
        {
            // `FirstOrDefault` has finished every check by now, so no format still uses the stream
            // when it is disposed.
            stream?.Dispose();
        }
    }
}

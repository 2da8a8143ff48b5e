/*
 * Chooses a transcodable format for a file input by asking each candidate for file info in list
 * order. The list always holds the FL4 and DAT formats. On Windows only, a DirectShow format is
 * appended last, so it is tried only after both.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.DirectShow;
using INPUT.Lib.CalreroParser.Parsers.DAT;
using INPUT.Lib.CalreroParser.Parsers.FL4;
using System.Runtime.InteropServices;

namespace INPUT.Lib.CalreroParser;

public class Transcoder : ITranscoder
{
    public Transcoder(IServiceProvider sp)
    {
        List<ITranscodeFormat> lst =
        [
            DI.Create<Fl4FileFormat>(sp),
            DI.Create<DATFormat>(sp),
        ];
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            lst.Add(DI.Create<DirectShowFileFormat>(sp));
        }
        Formats = lst;
    }

    /// <inheritdoc />
    public IReadOnlyList<ITranscodeFormat> Formats { get; }

    /// <inheritdoc />
    public ITranscodeFormat? Detect(FileInputNodeData nodeData, out DvrFileInfo? info)
    {
        foreach (var fmt in Formats)
        {
            var fileBasedInfo = fmt.GetInfo(nodeData);
            // A format matches only when it returns info that is neither null nor
            // `DvrFileInfo.Unknown`. The first match and its info are returned; with no match,
            // both are null.
            if (fileBasedInfo is not null && fileBasedInfo != DvrFileInfo.Unknown)
            {
                info = fileBasedInfo;
                return fmt;
            }
        }

        info = null;
        return null;
    }
}

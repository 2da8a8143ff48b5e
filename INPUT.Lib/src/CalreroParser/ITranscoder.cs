/*
 * Transcoding contract: ITranscoder picks an ITranscodeFormat for a node and hands back a
 * DvrFileInfo through an out parameter, and that format can then describe the node, process it
 * into an output directory, or return a preview Stream.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.CalreroParser;

public interface ITranscodeFormat
{
    string Name { get; }

    DvrFileInfo GetInfo(FileInputNodeData nodeData);

    Task<bool> Process(FileInputNodeData fileNode, DirectoryInfo outputDirectory, CancellationToken cancellationToken);

    Task<Stream> Preview(FileInputNodeData fileNode, CancellationToken token);
}

public interface ITranscoder
{
    ITranscodeFormat Detect(FileInputNodeData nodeData, out DvrFileInfo info);
}

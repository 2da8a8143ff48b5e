/*
 * Replaces each concatenate node whose inputs can be stitched with one merged file input. For
 * every ConcatenateNodeData it collects the upstream input nodes and lets the base class's
 * CanRewriteGraph decide whether to rewrite, which also supplies the output node and the file
 * list. The parser then merges those files. On success a new FileInputNodeData for the merged file
 * is connected to that output, the old inputs and the concat node are removed, and the merged file
 * is registered for cleanup on the context.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;

namespace INPUT.Lib.Execution.Steps
{
    public class BinaryStitchGraphStep(ExecutionGraph graph, ICalreroParser calreroParser) : StitchTogetherRewriteStepBase(graph)
    {
        private readonly ICalreroParser calreroParser = calreroParser;

        protected override async Task ExecuteImpl(ExecutionContext context)
        {
            // The list is a snapshot, because the loop adds and removes graph nodes while it runs.
            var concats = Graph.OfType<ConcatenateNodeData>().ToList();

            foreach (var concat in concats)
            {
                var inputs = Graph.GetAllPreviousItems(concat).OfType<IInputNodeData>().ToList();

                if (CanRewriteGraph(inputs, out var output, out var files))
                {
                    var (file, fileDate) = await CombineFiles(files, concat.MaintainGapDateTime, context.Token).ConfigureAwait(false);

                    if (file is not null)
                    {
                        context.AddCleanup(file);

                        var metadata = new Metadata();

                        // The first input that carries a FileDateTime wins. The parser's start
                        // time is used only when no input has one.
                        fileDate = inputs.OfType<BaseInputNodeData>().Select(x => x.FileDateTime).FirstOrDefault(x => x.HasValue) ?? fileDate;

                        metadata.SetFileDateTime(fileDate);

                        // The node takes the first file's name, and both its input and file paths
                        // point at the merged file.
                        FileInputNodeData node = new(null, files[0].Name, INPUT.Lib.FileList.ForceInputCodec.Auto,
                            metadata: metadata, inputPath: file.FullName, filePath: file.FullName);

                        Graph.Add(node);
                        Graph.Connect(node, output);

                        inputs.ForEach(x => Graph.Remove(x));
                        Graph.Remove(concat, true);

                        output = default;
                        files = default;
                    }
                }
            }
        }

        private async Task<(FileInfo? file, DateTime? fileDate)> CombineFiles(IReadOnlyList<FileInputNodeData> files, bool maintainTimes, CancellationToken cancellationToken)
        {
            ParserMergeRequest requeset = new()
            {
                Nodes = files,
                MaintainTimes = maintainTimes
            };

            var result = await calreroParser.Parse(requeset, null, cancellationToken).ConfigureAwait(false);

#pragma warning disable IDISP005 // Return value implements IDisposable
            // The merge counts only if it returns a non-empty path that exists on disk. Otherwise
            // the default (null, null) tuple makes the caller skip the rewrite.
            if (result?.MergedFile is { Length: > 0 } path && new FileInfo(path) is { Exists: true } info)
            {
                return (info, result.StartTime);
            }
#pragma warning restore IDISP005 // Return value implements IDisposable

            return default;
        }
    }

}

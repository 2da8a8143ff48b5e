/*
 * Moves a parser's merged output into the output directory under a name built from the input file,
 * then announces the moved file through the messenger so it can take the input's place. It also
 * offers a sort that places video segments ahead of all other segment types.
 */
using Norderio.Ffmpeg.Format;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using static INPUT.Lib.CalreroParser.CalreroParseResult;

namespace INPUT.Lib.CalreroParser;

internal static class CalreroParseResultExtensions
{

    public static void SortSegments(this CalreroParseResult result)
    {
        result.ParsedSegments.Sort(CompareSegments);
    }

    private static int CompareSegments(CalreroParsedSegment x, CalreroParsedSegment y)
    {
        // Video ranks 0 and every other type ranks 1, so audio and image segments tie. List.Sort
        // is not stable, so the relative order of segments within the same rank may change.
        return GetSegmentValue(x.SegmentType).CompareTo(GetSegmentValue(y.SegmentType));
    }

    private static int GetSegmentValue(CalreroParsedSegmentType segmentType)
    {
        return segmentType == CalreroParsedSegmentType.Video ? 0 : 1;
    }

    public static void SendToFileList(this CalreroParseResult result, FileInputNodeData fileNode,
        DirectoryInfo outputDirectory, IMessenger messenger, Properties.ILocalizer stringLocalizer)
    {
        // With no merged file, nothing is moved or sent.
        if (result.MergedFile is not { } mergedFile)
        {
            return;
        }

        string extension;
        // The container format read from the merged file picks the extension. Any format other
        // than avi or matroska gets mp4. The context is disposed before the move.
        using (var formatContext = new FormatContext(new FileInfo(mergedFile)))
        {
            extension = formatContext.Format switch
            {
                "avi" => "avi",
                "matroska" => "mkv",
                _ => "mp4",
            };
        }
        // For example, an input "clip.dat" merged into a matroska file gives "clip_Processed.mkv".
        var outputFile = Path.Combine(outputDirectory.FullName, GetPreProcessedFileName(fileNode.FilePath, extension));
        outputFile = PathHelper.GetUniqueFileName(outputFile);

        // The merged file leaves its old location; the message that follows carries the new path
        // and the original file path.
        File.Move(mergedFile, outputFile);

        // send the fixed file back to the original list for replacement
        messenger.Send(new AddFileMessage(new FileInfo(outputFile), stringLocalizer.GetString(Properties.LocalizationKey.FileLoader_ProcessedItemsGroupName_Text), fileNode.FilePath) { ParseResult = result });

        static string GetPreProcessedFileName(string inputFile, string extension)
        {
            return Path.GetFileNameWithoutExtension(inputFile) + "_Processed." + extension;
        }
    }
}

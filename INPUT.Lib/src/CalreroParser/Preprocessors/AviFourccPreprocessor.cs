/*
 * Rewrites the codec identifier inside an AVI file by patching a temporary copy of it. Supports
 * accepts a stream only when the subclass's Identifier bytes sit at offset 112. Parse copies the
 * input into the options' temporary directory and overwrites the bytes at offsets 112 and 188 with
 * Replacment. It then returns a success result whose MergedFile points at that copy. The two
 * sealed subclasses only supply a name and the pair of four-byte codes.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Preprocessors;

public class Vsm4Parser : AviFourccParser
{
    public override string Name => "AviVSM4";
    /// <summary>
    /// Identifier and Replacment must be the same length (four bytes here), because they are
    /// written over the existing code in place without shifting the rest of the file.
    /// </summary>
    protected override ReadOnlySpan<byte> Identifier => "VSM4"u8.ToArray();

    protected override ReadOnlySpan<byte> Replacment => "MP4V"u8.ToArray();
}

public class Sn40Parser : AviFourccParser
{
    public override string Name => "AviSN40";
    protected override ReadOnlySpan<byte> Identifier => "SN40"u8.ToArray();

    protected override ReadOnlySpan<byte> Replacment => "H263"u8.ToArray();
}

public abstract class AviFourccParser : IFileFormat
{
    private const int IdentifierOffset = 112;
    /// <summary>
    /// Only the first offset is checked by Supports; the second is written unconditionally.
    /// </summary>
    private const int IdentifierOffset2 = 188;

    protected abstract ReadOnlySpan<byte> Identifier { get; }
    protected abstract ReadOnlySpan<byte> Replacment { get; }

    public abstract string Name { get; }

    public Task<CalreroParseResult> Parse(NodeData.BaseFileInputNodeData nodeData,
        FormatCarvingOptions options)
    {
        // The work is synchronous, so its result is wrapped in an already completed task.
        return Task.FromResult(Preprocess(nodeData.FilePath, options.TemporaryDirectory));
    }

    private CalreroParseResult Preprocess(string input, DirectoryInfo output)
    {
        Guard.IsNotNullOrWhiteSpace(input);

        var fi = new FileInfo(input);

        var result = new CalreroParseResult(input, Name);

        var tempPath = output.NewRandomFile().FullName;
        // The patch is applied to the copy, so the input path is only read.
        fi.CopyTo(tempPath);

        // File.OpenWrite does not truncate, so only the bytes written below change and the copy
        // keeps its full length.
        using var fs = File.OpenWrite(tempPath);

        fs.Position = IdentifierOffset;
        fs.Write(Replacment);

        fs.Position = IdentifierOffset2;
        fs.Write(Replacment);

        result.Status = CalreroParseResult.ParseResultStatus.Success;
        result.MergedFile = tempPath;
        return result;
    }

    public bool Supports(Stream stream)
    {
        return CustomParserHelpers.MatchesPattern(stream, Identifier, IdentifierOffset);
    }
}

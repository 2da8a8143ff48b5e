/*
 * Message carrying an output path and group, plus optional timestamp and notes.
 */
using INPUT.Lib.FileList;

namespace INPUT.Lib.Messages;

public record SendOutputToInputFileGroupMessage(string OutputPath, OutputGroup OutputGroup)
{
    public DateTime? Timestamp { get; init; }
    public string? Notes { get; init; }
};

/*
 * Builds the display text for a ForceInputCodec value. When the node resolves to a file input with
 * a non-blank detected format and the value is the enum default, it returns that format with the
 * localized auto label appended.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes;

public static class ForceInputCodecExtensions
{
    public static string DecorateWithAutoFlag(this ForceInputCodec value, BaseInputNode node, ILocalizer localizer)
    {
        // A stream input resolves through its FileNode. Any other node falls back to the plain
        // enum description.
        if ((node as FileInputNode ?? (node as StreamInputNode)?.FileNode) is not FileInputNode fileNode)
            return value.GetDescription();

        var detectedString = fileNode.IsAceFormatFile
            ? fileNode.FileInfo?.DetectedFormat
            : fileNode.AutoDetectedCodec?.GetDescription();

        return !string.IsNullOrWhiteSpace(detectedString) && value == default
            ? $"{detectedString} ({localizer.GetString(INPUT.Lib.Properties.LocalizationKey._Auto)})"
            : value.GetDescription();
    }
}

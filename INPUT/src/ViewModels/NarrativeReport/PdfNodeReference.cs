/*
 * Presents a file input node as an external PDF, using the node's name and id.
 */
using INPUT.ViewModels.Nodes;
using System.IO;

namespace INPUT.ViewModels.NarrativeReport;

public record PdfNodeReference(FileInputNode Node, Guid? ReportId) : ExternalPdf
{
    public override string Name => Node.Name;

    public override Guid Id => Node.Id;

    /// <summary>
    /// Null when the node has no path or the file doesn't exist; this is checked on every read.
    /// </summary>
    public override FileInfo? File =>
        Node.FilePath is string path && new FileInfo(path) is { Exists: true } file ? file : null;
}

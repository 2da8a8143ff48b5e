/*
 * Contract for PDF operations: stamping images and embedded links into an output file, appending
 * external PDFs and a signature to an existing file, annotating a node for a viewer, reading
 * embedded attachments, and comparing a file's size with a browser limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using INPUT.Execution;
using INPUT.Pdf;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using PdfSharp.Drawing;
using Color = System.Windows.Media.Color;

namespace INPUT.Services;

public interface IPdfService
{
    /// <summary>
    /// Returns a nullable ExecutionError, while the page count, background colour and document
    /// dimensions are passed in by the caller.
    /// </summary>
    Task<ExecutionError?> StampPdfImagesAndEmbeddedLinks(string tempFileDirectory, string inputFilePath, string outputFilePath, IEnumerable<LinkedItem> linkedItems, int pageCount, Color pageBackgroundColor, float documentWidth, float documentHeight, bool embedData);
    void AppendExternalPdfs(FileInfo existingPdfFile, IReadOnlyList<ExternalPdf> externalPdfList);
    Task<Uri> AnnotateForPdfViewer(PdfFileInputNode node);
    bool HasEmbeddedAttachments(PdfFileInputNode pdfFileInputNode);
    Task<IReadOnlyList<IPdfAttachment>> LoadEmbeddedAttachments(PdfFileInputNode node);
    Task AppendSignature(FileInfo existingPdfFile, PdfExportResult pdfExportResult);
    bool IsFileSizeLargerThanBrowserLimit(FileInfo existingPdfFile);
}

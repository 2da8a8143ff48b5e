using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.Serialization;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.Pdf;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PdfSharp.Drawing;
using PdfDocument = PdfSharp.Pdf.PdfDocument;
using PdfPage = PdfSharp.Pdf.PdfPage;
using PdfSharpReader = PdfSharp.Pdf.IO.PdfReader;
using PdfDocumentOpenMode = PdfSharp.Pdf.IO.PdfDocumentOpenMode;
using Rectangle = iTextSharp.text.Rectangle;

namespace INPUT.Services
{
    public class PdfService : IPdfService
    {
        /// <summary>
        /// Name under which EmbedLinkedItemsMetadata stores the serialized linked items and under
        /// which LinkedItems searches for them (case-insensitive), so both sides must agree on it.
        /// </summary>
        public const string MetadataFileName = "InvestigateMetadata";
        /// <summary>
        /// Evaluates to 3.125 (816 × 3.125 = 2550); CreatePdfFromImages divides its 0.75 scaling by
        /// this, stamping each PNG at 24 percent of its pixel size.
        /// </summary>
        public const double ImageExportScaling = 2550.0 / 816; // pdf width (in inches)/png width (in inches) = pdfDpi / pngDpi
        /// <summary>
        /// The same serializer writes the metadata JSON in EmbedLinkedItemsMetadata and reads it in
        /// LinkedItems, which keeps the embedded format round-trippable.
        /// </summary>
        private readonly ISerializer _Serializer = new BasicJsonSerializer();
        private readonly ILogger<PdfService> _Logger;
        private readonly ILocalizer _Localizer;
        private readonly ITempFileManager _TempFileManager;
        private readonly IServiceProvider _ServiceProvider;
        private readonly IFileLoader _FileLoader;
        /// <summary>
        /// Resolved only on first access, inside TransformPdfJsAction when a link's node id is
        /// looked up.
        /// </summary>
        private readonly Lazy<IFileList> _FileList;

        /// <summary>
        /// Read through CurrentValue on each signature creation, so option changes apply to the
        /// next call.
        /// </summary>
        private readonly IOptionsMonitor<PdfReportOptions> _Options;

        public PdfService(ILocalizer localizer,
            ITempFileManager tempFileManager, IServiceProvider serviceProvider,
            IFileLoader fileLoader, Lazy<IFileList> fileList,
            IOptionsMonitor<PdfReportOptions> options,
            ILogger<PdfService> logger)
        {
            // Every dependency is required; a null argument fails construction with
            // ArgumentNullException instead of failing later inside an export.
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
            _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            _FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
            _FileList = fileList ?? throw new ArgumentNullException(nameof(fileList));
            _Options = options ?? throw new ArgumentNullException(nameof(options));
        }

        /// <summary>
        /// Returns a URI for the viewer: the cached rewritten copy if one exists for this node id,
        /// otherwise the result of UpdateAnnotations, which may be the original file, the node's
        /// FilePath or null.
        /// </summary>
        public async Task<Uri?> AnnotateForPdfViewer(PdfFileInputNode node)
        {
            // Attachments are loaded first because TransformPdfJsAction matches link ids against
            // node.Attachments file names.
            await node.LoadAttachments().ConfigureAwait(false);

            var tempPath = _TempFileManager.GetTempDirectory();
            var outputPath = Path.Combine(tempPath, $"{node.Id}_Updated.pdf");
            // An existing {Id}_Updated.pdf is reused as is, so the rewrite runs at most once per
            // node while the file remains in the temp directory.
            if (File.Exists(outputPath)) return new Uri(outputPath);

            // The iText parsing and copying are synchronous, so they run on the thread pool.
            return await Task.Run(() => UpdateAnnotations(node)).ConfigureAwait(false);
        }

        private Uri? UpdateAnnotations(PdfFileInputNode node)
        {
            try
            {
                var originalFile = new FileInfo(node.OriginalFilePath ?? "");
                // Without an original file there is nothing to rewrite, so the node's current path
                // is used, or null if it has none.
                if (!originalFile.Exists) return node.FilePath is null ? null : new Uri(node.FilePath);

                // Set once any link is rewritten; it decides between returning the original file
                // and writing a new copy.
                var addLinks = false;
                var reader = new PdfReader(node.OriginalFilePath);
                LinkedItems(node);
                // Iterate through the link annotations to replace their javascript actions
                for (var page = 1; page <= reader.NumberOfPages; page++)
                {
                    // Pages without an /Annots array give null, which the inner loop condition
                    // treats as zero annotations.
                    var annots = reader.GetPageN(page).GetAsArray(PdfName.Annots);
                    for (var i = 0; annots is not null && i < annots.Size; i++)
                    {
                        var dict = annots.GetAsDict(i);

                        // Only /Link annotations are considered; other subtypes such as widgets or
                        // notes are left untouched.
                        var subType = (PdfName)dict.Get(PdfName.Subtype);
                        if (PdfName.Link.Equals(subType))
                        {
                            var action = dict.Get(PdfName.A);
                            if (action is not null)
                            {
                                // The /A entry can be an indirect reference, so it is resolved to
                                // the action dictionary before its keys are read.
                                var linkAction = (PdfDictionary)(action.IsIndirect() ? PdfReader.GetPdfObject(action) : action);
                                // Only JavaScript actions are rewritten; actions that already are
                                // URI, GoTo and so on keep their form.
                                if (linkAction.Get(PdfName.S).Equals(PdfName.Javascript))
                                {
                                    var actionStr = linkAction.GetAsString(PdfName.Js).ToString();
                                    var newUriString = TransformPdfJsAction(actionStr);
                                    if (!string.IsNullOrEmpty(newUriString))
                                    {
                                        linkAction.Remove(PdfName.S);
                                        linkAction.Put(PdfName.S, PdfName.Uri);

                                        linkAction.Put(PdfName.Uri, new PdfString(newUriString));
                                        addLinks = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // No link was rewritten, so the original file is served directly and no copy is
                // written.
                if (!addLinks) return new Uri(originalFile.FullName);

                var tempPath = _TempFileManager.GetTempDirectory();
                var outputPath = Path.Combine(tempPath, $"{node.Id}_Updated.pdf");
                // The edits were made on dictionaries owned by the reader, so copying the imported
                // pages writes the rewritten actions into the new file.
                using (var fileStream = File.Create(outputPath))
                {
                    // step 1: creation of a document-object
                    var document = new Document();
                    try
                    {
                        // step 2: we create a writer that listens to the document
                        var copy = new PdfCopy(document, fileStream);
                        // step 3: we open the document
                        document.Open();

                        // Every page is copied in order, so the output has the same page count and
                        // order as the original.
                        for (var page = 1; page <= reader.NumberOfPages; page++)
                            copy.AddPage(copy.GetImportedPage(reader, page));
                    }
                    finally
                    {
                        document.Close();
                    }
                }

                return new Uri(outputPath);
            }
            catch (Exception e)
            {
                // Failures fall back to the unmodified node file rather than propagating to the
                // viewer.
                _Logger.LogError(e, "Failed to update the annotations of a PDF file");
                return node.FilePath is null ? null : new Uri(node.FilePath);
            }

            string? TransformPdfJsAction(string jsAction)
            {
                // Two or more markers make SingleOrDefault throw, which ends in the outer catch of
                // UpdateAnnotations.
                var match = GetNodeMatchValue(jsAction);
                if (match is null) return null;

                if (!Guid.TryParse(match, out var nodeId)) return null;

                // A GUID that names a node in the file list is kept as is.
                var file = _FileList.Value.GetNodeById(nodeId);
                if (file is null)
                {
                    // Otherwise an attachment whose file name without extension equals the marker
                    // text (case-insensitive) supplies its own Id; with no match the parsed GUID
                    // is kept.
                    var attachmentMatch = (IInputNode?)node.Attachments
                        .FirstOrDefault(b =>
                            string.Equals(Path.GetFileNameWithoutExtension(b.FilePath), match, StringComparison.OrdinalIgnoreCase));
                    nodeId = attachmentMatch?.Id ?? nodeId;
                }

                return $"file://{nodeId}";
            }
        }

        /// <summary>
        /// Adds one linked item to the stamped PDF: an invisible link rectangle on the item's page
        /// and, when fileAlreadyAdded is false, the file itself as an attachment named by its
        /// NodeId. Items whose file does not exist add nothing. Returns a localized error for files
        /// of 2,000,000,000 bytes or more; the file is still attached and linked in that case.
        /// </summary>
        private INPUT.Execution.ExecutionError? AddEmbeddedItem(PdfReader reader, PdfStamper stamper, float documentWidth, float documentHeight,
            LinkedItem item, bool fileAlreadyAdded)
        {
            INPUT.Execution.ExecutionError? errors = null;
            // Page numbers are 1-based, as iText expects.
            var page = reader.GetPageSize(item.PageNumber);

            // Item coordinates are in the report's layout units (documentWidth × documentHeight)
            // and are scaled to PDF points; e.g. a 612-point page over an 816-wide layout gives a
            // factor of 0.75.
            var wScaleFactor = page.Width / documentWidth;
            var hScaleFactor = page.Height / documentHeight;

            var region = item.Coordinates;
            var regionTop = region.Top * hScaleFactor;
            var regionLeft = region.Left * wScaleFactor;
            var regionWidth = region.Width * wScaleFactor;
            var regionHeight = region.Height * hScaleFactor;

            // PDF space has its origin at the bottom-left, so the layout top is flipped: with page
            // height 792 and a scaled top of 75, Top = 717; a scaled height of 30 then gives
            // Bottom = 687.
            var targetRegion = new Rectangle(0, 0)
            {
                Top = page.Height - regionTop,
                Left = regionLeft,
                Right = regionLeft + regionWidth,
                Bottom = 0f // temporary bottom value so we can insert
            };
            // Bottom can only be computed once Top is set, so it is filled in after the
            // initializer.
            targetRegion.Bottom = targetRegion.Top - regionHeight;

            // Add link reference for opening the file
            var linkedFile = new FileInfo(item.FilePath);
            if (linkedFile.Exists)
            {
                // Report files of 2 Gigabytes or more
                if (linkedFile.Length >= 2_000_000_000L)
                {
                    // The error is only recorded here; the attachment below still happens, and the
                    // caller decides whether to stop.
                    errors = new INPUT.Execution.ExecutionError(_Localizer.GetString(LocalizationKey.NarrativeReport_Pdf_Over2GB_Title_Text),
                        _Localizer.GetString(LocalizationKey.NarrativeReport_Pdf_Over2GB_Description_Text),
                        new[]
                        {
                            _Localizer.GetString(LocalizationKey.NarrativeReport_Pdf_Over2GB_Suggestion1_Text),
                            _Localizer.GetString(LocalizationKey.NarrativeReport_Pdf_Over2GB_Suggestion2_Text)
                        });
                }

                // Attach the file to the PDF if one wasn't already added
                if (!fileAlreadyAdded)
                {
                    // The embedded name is the NodeId plus the original extension, keeping the
                    // file type while dropping the original name.
                    var fs = PdfFileSpecification.FileEmbedded(stamper.Writer, item.FilePath, item.NodeId.ToString() + linkedFile.Extension,
                        null, false);
                    stamper.AddFileAttachment(item.NodeId.ToString(), fs);
                }

                var annotation = PdfAnnotation.CreateLink(stamper.Writer, targetRegion, PdfAnnotation.HighlightNone,
                    PdfAction.JavaScript($"console.println(\"file://{item.NodeId}\");", stamper.Writer)
                );
                // A zero-width border keeps the link region invisible over the stamped page image.
                annotation.Border = new PdfBorderArray(0.0f, 0.0f, 0.0f);
                stamper.AddAnnotation(annotation, item.PageNumber);
            }

            return errors;
        }

        /// <summary>
        /// True whenever the catalog has a /Names → /EmbeddedFiles → /Names array, even an empty
        /// one; a read failure counts as false.
        /// </summary>
        public bool HasEmbeddedAttachments(PdfFileInputNode pdfInputNode)
        {
            return GetFileSpecs(pdfInputNode) is not null;
        }

        /// <summary>
        /// Walks the catalog's /Names dictionary to the /EmbeddedFiles name tree and returns its
        /// /Names array. Returns null when any level is missing or the file cannot be read, after
        /// logging the error.
        /// </summary>
        private PdfArray? GetFileSpecs(PdfFileInputNode pdfInputNode)
        {
            try
            {
                var pdfReader = new PdfReader(pdfInputNode.FilePath);
                var catalog = pdfReader.Catalog;
                // Entries may be indirect, so each level is resolved with GetPdfObject before the
                // cast.
                var dict = (PdfDictionary)PdfReader.GetPdfObject(catalog.Get(PdfName.Names));
                if (dict is not null)
                {
                    var embeddedFiles = (PdfDictionary)PdfReader.GetPdfObject(dict.Get(PdfName.Embeddedfiles));
                    if (embeddedFiles is not null)
                    {
                        // In a PDF name tree this array alternates name strings and file
                        // specification dictionaries, which is why callers skip entries where
                        // GetAsDict returns null.
                        return embeddedFiles.GetAsArray(PdfName.Names);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed, so callers see the same null as for a file without
                // attachments.
                _Logger.LogError(e, "Failed to get file specs for {File}", pdfInputNode.FilePath);
            }

            return null;
        }

        /// <summary>
        /// Writes each embedded file, except one named "metadata", to a new random temp directory
        /// and pairs it with its attachment name. Failures of single attachments are logged and
        /// skipped, so the list may be partial; an empty directory is removed at the end.
        /// </summary>
        private List<PdfExtractedFile> ExtractAttachments(PdfFileInputNode pdfInputNode)
        {
            var extractedFiles = new List<PdfExtractedFile>();
            // Each call gets its own random subdirectory, so repeated extractions do not overwrite
            // each other's files.
            var tempDirectory = new DirectoryInfo(_TempFileManager.GetTempDirectory())
                .NewRandomDirectory().FullName;

            try
            {
                var fileSpecs = GetFileSpecs(pdfInputNode);
                // Without attachments the empty list is returned, and the finally block removes
                // the still-empty directory.
                if (fileSpecs is null) return extractedFiles;

                // Loop through all filespecs
                for (var i = 0; i < fileSpecs.Size; i++)
                {
                    // Name-string entries of the name tree are not dictionaries and are skipped
                    // here.
                    var filespec = fileSpecs.GetAsDict(i);
                    if (filespec is null) continue;

                    // Get the EF structure an loop through all embedded files
                    var ef = filespec.GetAsDict(PdfName.EF);
                    // The /EF dictionary can hold both /F and /UF streams for the same file; each
                    // key is read from the filespec under the same key to get the name.
                    foreach (PdfName key in ef.Keys)
                    {
                        // File Name (UF, if not use F)
                        var attachedFileName = "";
                        try
                        {
                            Directory.CreateDirectory(tempDirectory);
                            // The directory is created lazily inside the loop, so a PDF without
                            // usable attachments leaves nothing behind.
                            attachedFileName = filespec.GetAsString(key).ToString();

                            // Comparison ignores case: "Metadata" and "METADATA" are skipped too.
                            if (string.Equals("metadata", attachedFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }

                            // The embedded stream is resolved from its indirect reference and
                            // decoded to raw file bytes.
                            var st = (PrStream)PdfReader.GetPdfObject(ef.GetAsIndirectObject(key));
                            var bytes = PdfReader.GetStreamBytes(st);

                            // Files are saved under random names; the attachment name travels
                            // separately in PdfExtractedFile.
                            var outputPath = new DirectoryInfo(tempDirectory).NewRandomFile().FullName;

                            // The first stream with a given name wins, so an /F and /UF pair for
                            // one file produces a single extracted file.
                            if (!extractedFiles.Any(x =>
                                    string.Equals(x.NodeName, attachedFileName, StringComparison.OrdinalIgnoreCase)))
                            {
                                File.WriteAllBytes(outputPath, bytes);
                                extractedFiles.Add(new PdfExtractedFile(new FileInfo(outputPath), attachedFileName));
                            }
                        }
                        catch (Exception e)
                        {
                            _Logger.LogError(e, "Failed to extract a PDF attachment ({AttachmentName})", attachedFileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _Logger.LogError(e, "Failed to extract attachments from a PDF file");
            }
            finally
            {
                // The directory is deleted only when empty, so extracted files outlive this method
                // and stay in the temp area.
                if (Directory.Exists(tempDirectory))
                {
                    if (!Directory.EnumerateFiles(tempDirectory).Any())
                        Directory.Delete(tempDirectory);
                }
            }

            return extractedFiles;
        }

        /// <summary>
        /// Returns the linked items stored in the JSON attachment named MetadataFileName, or an
        /// empty list when there are no attachments, no such attachment, or the JSON deserializes
        /// to null. The first matching attachment ends the search.
        /// </summary>
        private IReadOnlyList<LinkedItem> LinkedItems(PdfFileInputNode node)
        {
            var fileSpecs = GetFileSpecs(node);
            if (fileSpecs is null) return Array.Empty<LinkedItem>();

            // Get the metadata file and read its information as the linked items
            PdfDictionary? currentDict = null;
            for (var i = 0; i < fileSpecs.Size; i++)
            {
                // The name tree's string entries give null here and are skipped.
                currentDict = fileSpecs.GetAsDict(i);
                if (currentDict is null) continue;

                var ef = currentDict.GetAsDict(PdfName.EF);
                foreach (PdfName key in ef.Keys)
                {
                    // File Name (UF, if not use F)
                    var attachedFileName = currentDict.GetAsString(key).ToString();

                    // Matching ignores case, mirroring how EmbedLinkedItemsMetadata names the
                    // attachment.
                    if (string.Equals(MetadataFileName, attachedFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        var st = (PrStream)PdfReader.GetPdfObject(ef.GetAsIndirectObject(key));
                        var bytes = PdfReader.GetStreamBytes(st);
                        // The metadata was written as text by a StreamWriter, whose default
                        // encoding is UTF-8, so it is decoded the same way.
                        var decodedMessage = Encoding.UTF8.GetString(bytes);
                        return (_Serializer.Deserialize<IEnumerable<LinkedItem>>(decodedMessage)
                            ?? Array.Empty<LinkedItem>()).ToList();
                    }
                }
            }

            return Array.Empty<LinkedItem>();
        }
        
        /// <summary>
        /// Renders the configured RTF signature and draws it as an image into existingPdfFile,
        /// saving over it. A short signature is drawn on the last page below LastPdfYPostion; one
        /// taller than MaxSignatureHeight goes on a new page sized like the first page. Returns
        /// without change when pdfExportResult is null or no signature is configured.
        /// </summary>
        public async Task AppendSignature(FileInfo existingPdfFile, PdfExportResult pdfExportResult)
        {
            // A null result gives no position to draw at, so the file is left unchanged.
            if (pdfExportResult is null) return;

            SignatureResult? signature = null;

            try
            {
                // Null means the configured signature is empty; the finally block then has nothing
                // to delete.
                signature = CreateSignature(existingPdfFile);
                if (signature is null) return;
                // The signature PDF is opened with PdfSharp only to read its page width, and again
                // below with Windows.Data.Pdf to rasterize it.
                using var reader = PdfSharpReader.Open(signature.File.FullName, PdfDocumentOpenMode.Import);
                // Opened in modify mode because pages are drawn on and the document is saved back
                // to the same path.
                using var document = PdfSharpReader.Open(existingPdfFile.FullName);
                var signatureFile = new DirectoryInfo(_TempFileManager.GetTempDirectory()).NewRandomFile();
                using var byteStream = File.OpenRead(signature.File.FullName);
                var pdfDocument = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(byteStream.AsRandomAccessStream());

                // Drawing starts on the last page, where the report content ends.
                var currentPage = document.Pages[^1];
                var xGraphics = XGraphics.FromPdfPage(currentPage);
                var frameWidth = new XUnit(pdfExportResult.ImageFrameWidthPoints);
                var signatureWidth = reader.Pages[0].Width;
                // The bitmap width is the signature page width less three frame widths, floored to
                // whole units so it fits inside the page margins.
                var imageWidth = (uint)Math.Floor(signatureWidth.Presentation - 3d * frameWidth.Presentation);
                // Signature height comes from the RTF layout in CreateSignature and is compared
                // against the space the export reported as available.
                if (signature.Height > pdfExportResult.MaxSignatureHeight)
                {
                    var signatureImage =
                        await PdfHelper.PdfBytesToBitmapAsync(pdfDocument, 0, imageWidth, null).ConfigureAwait(false);

                    // Put the signature on a new page
                    var newPage = document.AddPage();
                    // The new page copies the first page's size so the appended page matches the
                    // report.
                    newPage.Height = document.Pages[0].Height;
                    newPage.Width = document.Pages[0].Width;
                    currentPage = document.Pages[^1];
                    xGraphics = XGraphics.FromPdfPage(currentPage);
                    signatureImage.Save(signatureFile);

                    var attachment = XImage.FromFile(signatureFile.FullName);
                    // On the new page the image is placed one frame width from the top-left
                    // corner.
                    xGraphics.DrawImage(attachment, new XPoint(pdfExportResult.ImageFrameWidthPoints, frameWidth.Point));
                    document.Save(existingPdfFile.FullName);
                }
                else
                {
                    var signatureImage =
                        await PdfHelper.PdfBytesToBitmapAsync(pdfDocument, 0, imageWidth, null).ConfigureAwait(false);
                    // The crop keeps the full width and at most the measured signature height,
                    // trimming empty space below the signature; the Math.Min keeps the rectangle
                    // inside the bitmap.
                    var croppingRect = new System.Windows.Int32Rect(0, 0, (int)signatureImage.Width,
                        Math.Min(signatureImage.PixelHeight, (int)signature.Height));
                    new System.Windows.Media.Imaging.CroppedBitmap(signatureImage, croppingRect).Save(signatureFile);

                    var documentHeight = currentPage.Height;
                    // XGraphics measures y from the top, so the offset is page height minus
                    // LastPdfYPostion plus one frame width; e.g. 792 − 200 + 36 = 628.
                    var yDistance = documentHeight.Point - pdfExportResult.LastPdfYPostion + frameWidth.Point;
                    var attachment = XImage.FromFile(signatureFile.FullName);
                    xGraphics.DrawImage(attachment, new XPoint(pdfExportResult.ImageFrameWidthPoints, yDistance));
                    document.Save(existingPdfFile.FullName);
                }
            }
            finally
            {
                try
                {
                    // Only the temporary signature PDF is removed; an IOException during the
                    // delete is written to debug output and not rethrown.
                    signature?.File.Delete();
                }
                catch (IOException)
                {
                    Debug.WriteLine(nameof(AppendSignature) + " failed on closing");
                }
            }
        }

        /// <summary>
        /// Appends every PDF in the list, in list order, to the end of existingPdfFile. The list
        /// must contain ExternalPdf.Placeholder, otherwise ArgumentNullException is thrown; a list
        /// of one entry or fewer returns without change.
        /// </summary>
        public void AppendExternalPdfs(
            FileInfo existingPdfFile,
            IReadOnlyList<ExternalPdf>? externalPdfList)
        {
            if (externalPdfList is null || !externalPdfList.Contains(ExternalPdf.Placeholder))
                throw new ArgumentNullException(nameof(externalPdfList));

            // A single entry is taken to be just the placeholder, so there is nothing to append.
            if (externalPdfList.Count <= 1) return;

            // Each entry reopens, extends and rewrites the whole file, so the cost grows with the
            // number of entries.
            foreach (var externalPdf in externalPdfList)
            {
                AppendPdf(existingPdfFile, externalPdf.File);
            }
        }

        /// <summary>
        /// Inserts every page of externalPdf after the last page of existingPdfFile and saves over
        /// the existing file; a null file is ignored.
        /// </summary>
        private static void AppendPdf(FileInfo existingPdfFile, FileInfo externalPdf)
        {
            if (externalPdf is null) return;
            using var document = PdfSharpReader.Open(existingPdfFile.FullName);
            using var appendDoc = PdfSharpReader.Open(externalPdf.FullName, PdfDocumentOpenMode.Import);
            foreach (var page in appendDoc.Pages)
            {
                // Inserting at PageCount appends, keeping the external pages in their original
                // order.
                document.InsertPage(document.PageCount, page);
            }
            // The save replaces existingPdfFile in place, so the next AppendPdf call sees the
            // pages added here.
            document.Save(existingPdfFile.FullName);
        }

        /// <summary>
        /// Compares the file length in bytes; exactly 4,000,000,000 bytes still counts as within
        /// the limit.
        /// </summary>
        public bool IsFileSizeLargerThanBrowserLimit(FileInfo existingPdfFile)
        {
            // Arbitrarily between 2GB & 4GB, as 2GB is only the theoretical max file size for browser
            return existingPdfFile.Length > 4_000_000_000;
        }

        internal static string? GetNodeMatchValue(string javascriptAction) =>
            Regex.Matches(javascriptAction, @"file://([0-9A-Za-z-]+)", RegexOptions.IgnoreCase).SingleOrDefault()?.Groups[1].Value;

        /// <summary>
        /// Turns the RTF signature from the current options into an uncompressed temp PDF and
        /// measures its laid-out height. Returns null for an empty signature; the caller owns the
        /// temp file and deletes it.
        /// </summary>
        private SignatureResult? CreateSignature(FileInfo localExistingPdfFile)
        {
            using var _ = new DisposableCallback(new PdfReader(localExistingPdfFile.FullName).Close);

            // CurrentValue picks up the latest options on each call.
            var signatureString = _Options.CurrentValue.Signature;
            if (signatureString.IsEmptySignature() is false)
            {
                // Content and image compression are turned off for the exported signature PDF.
                var format = new PdfFormatProvider();
                format.ExportSettings.ContentsCompressionMode = PdfContentsCompressionMode.None;
                format.ExportSettings.ImagesCompressionMode = PdfImagesCompressionMode.None;

                // The Telerik RTF provider turns the stored string into a document that can be
                // exported as PDF and measured.
                var signatureRtf = new RtfFormatProvider().Import(signatureString);

                var newFile = new DirectoryInfo(_TempFileManager.GetTempDirectory()).NewRandomFile();

                using var fileStream = newFile.OpenWrite();
                format.Export(signatureRtf, fileStream);

                // Layout has to run before GetLastYPosition, which reads the bottom of the
                // arranged content as the signature height.
                signatureRtf.MeasureAndArrangeInDefaultSize();
                var height = signatureRtf.GetLastYPosition();
                return new SignatureResult(newFile, height);
            }

            return null;
        }

        /// <summary>
        /// Paints pageSize with a solid color; SaveState and RestoreState keep the fill color from
        /// leaking into later drawing on the same content byte.
        /// </summary>
        public static void SetPageBackgroundColor(PdfContentByte contentByte, iTextSharp.text.BaseColor color, Rectangle pageSize)
        {
            // Callers pass the under-content layer, so the fill sits behind the existing page
            // content.
            contentByte.SaveState();
            contentByte.SetColorFill(color);
            contentByte.Rectangle(pageSize.Left, pageSize.Bottom, pageSize.Width, pageSize.Height);
            contentByte.Fill();
            contentByte.RestoreState();
        }

        /// <summary>
        /// Forwards to CreatePdfFromImages with the arguments reordered to its signature.
        /// </summary>
        public Task<INPUT.Execution.ExecutionError?> StampPdfImagesAndEmbeddedLinks(string tempFileDirectory, string inputFilePath, string outputFilePath, IEnumerable<LinkedItem> linkedItems, int pageCount, System.Windows.Media.Color pageBackgroundColor, float documentWidth, float documentHeight, bool embedData) =>
            CreatePdfFromImages(inputFilePath, outputFilePath, pageBackgroundColor, tempFileDirectory, pageCount, linkedItems, embedData, documentWidth, documentHeight);

        /// <summary>
        /// Copies inputFilePath to outputFilePath with each of the first pageCount pages given a
        /// background color and covered by the PNG page{n}.png from tempFileDirectory. When
        /// embedData is set, it then attaches linked files with link regions and embeds the
        /// linked-item JSON. Returns the first error from AddEmbeddedItem, which stops further
        /// items, or null.
        /// </summary>
        public async Task<INPUT.Execution.ExecutionError?> CreatePdfFromImages(string inputFilePath,
            string outputFilePath,
            System.Windows.Media.Color pageBackgroundColor,
            string tempFileDirectory,
            int pageCount,
            IEnumerable<LinkedItem> linkedItems,
            bool embedData,
            float documentWidth, float documentHeight)
        {
            INPUT.Execution.ExecutionError? errors = null;
            // Combined with ImageExportScaling, 0.75 / 3.125 gives a 24 percent image scale.
            var xScaling = 0.75;
            var yScaling = 0.75;
            var reader = new PdfReader(inputFilePath);
            await using (var destination = File.Open(outputFilePath, FileMode.Create))
            {
                // The stamper writes modified pages from the reader into the destination stream.
                var stamper = new PdfStamper(reader, destination);
                // Pages are 1-based in iText, so loop index i maps to page i + 1 and to page{i +
                // 1}.png; a missing PNG or a pageCount above the PDF's pages throws.
                for (var i = 0; i < pageCount; i++)
                {
                    using (var imageFile =
                           new FileStream($"{tempFileDirectory}\\page{i + 1}.png", FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The background goes under the existing content and the image over it, so
                        // the image covers what was already on the page.
                        var existingPageContent = stamper.GetUnderContent(i + 1);
                        var background = new iTextSharp.text.BaseColor(pageBackgroundColor.R, pageBackgroundColor.G, pageBackgroundColor.B);
                        SetPageBackgroundColor(existingPageContent, background, reader.GetPageSize(i + 1));

                        // Select the content Byte from the original Doc.
                        var content = stamper.GetOverContent(i + 1);
                        // The graphics state is saved around the image so its placement settings
                        // do not affect later content.
                        content.SaveState();

                        // Prepare a new image from the physical path 
                        var img = Image.GetInstance(imageFile);

                        const float x = 0;
                        const float y = 0;
                        // Both axes use the same factor, keeping the PNG's aspect ratio.
                        img.ScalePercent((float)(xScaling / ImageExportScaling) * 100f, (float)(yScaling / ImageExportScaling) * 100f);

                        // Set the position for the image absolute. Bottom - Left.
                        img.SetAbsolutePosition(x, y);

                        // Add the image to the page.
                        content.AddImage(img);

                        // Free resources
                        content.RestoreState();
                    }

                    // Flushing to disk after each page writes buffered stamper output as it is
                    // produced.
                    destination.Flush(true);
                }

                // Tracks node ids already attached, so a node linked several times is embedded
                // once and gets a link region for each occurrence.
                var addedLinks = new HashSet<Guid>();
                var items = linkedItems.ToList();
                foreach (var item in items)
                {
                    // Items pointing past the stamped pages are logged and skipped instead of
                    // failing the export.
                    if (item.PageNumber > pageCount)
                    {
                        _Logger.LogWarning(
                            "Attachment {FilePath} is on page {PageNumber}, but there are only {PageCount} pages",
                            item.FilePath, item.PageNumber, pageCount);
                        continue;
                    }

                    // Without embedData no links or attachments are added; the page check above
                    // still runs and logs.
                    if (!embedData) continue;

                    errors = AddEmbeddedItem(reader, stamper, documentWidth, documentHeight, item,
                        addedLinks.Contains(item.NodeId));
                    // The first error ends processing and is returned at once; later items are not
                    // added.
                    if (errors is not null)
                    {
                        return errors;
                    }

                    addedLinks.Add(item.NodeId);
                }

                // Embed the linked items as a json string
                if (embedData)
                {
                    var tempFilePath = new DirectoryInfo(tempFileDirectory).NewRandomFile().FullName;

                    // The full item list is embedded, including items skipped for being past the
                    // last page.
                    await EmbedLinkedItemsMetadata(stamper, tempFilePath, items);
                }

                destination.Flush(true);
                // Closing the stamper writes the final PDF structure into the destination before
                // the stream is disposed.
                stamper.Close();
                stamper = null;
            }

            // The reader is closed only after the stamper, which still reads pages from it until
            // it closes.
            reader.Close();
            return errors;
        }

        /// <summary>
        /// Serializes the linked items to JSON in a temp file and attaches that file under
        /// MetadataFileName, which LinkedItems later reads back.
        /// </summary>
        private async Task EmbedLinkedItemsMetadata(PdfStamper stamper, string metadataFilePath, IEnumerable<LinkedItem> linkedItems)
        {
            // The text goes to a file first because the iText file specification embeds from a
            // path.
            using var tempFile = new StreamWriter(metadataFilePath);
            var message = _Serializer.Serialize(linkedItems);
            await tempFile.WriteAsync(message).ConfigureAwait(false);
            // Closing before FileEmbedded makes sure all text is flushed to disk before iText
            // reads the file.
            tempFile.Close();

            // The same name is used for the embedded file name and the attachment key.
            var fs = PdfFileSpecification.FileEmbedded(stamper.Writer, metadataFilePath, MetadataFileName, null, false);
            stamper.AddFileAttachment(MetadataFileName, fs);
        }

        /// <summary>
        /// Builds input nodes for every embedded file of the node's PDF: PDFs become
        /// EmbeddedPdfInputNode, other files EmbeddedFileInputNode. Each gets its attachment name
        /// and any matching image-report metadata, then their data is loaded together.
        /// </summary>
        public async Task<IReadOnlyList<IPdfAttachment>> LoadEmbeddedAttachments(PdfFileInputNode node)
        {
            var attachments = new List<IPdfAttachment>();
            // Extracted files stay in the temp directory, since the created nodes refer to them by
            // path.
            var extractedAttachments = ExtractAttachments(node);
            LinkedItems(node);
            // Metadata stays empty when node.FilePath does not exist, so no node gets metadata
            // merged.
            var metadata = new INPUT.Pdf.ImageReports.Metadata.ImageReportPdfMetadata();
            if (File.Exists(node.FilePath))
            {
                using var existingPdf = PdfSharpReader.Open(node.FilePath, PdfDocumentOpenMode.Import);
                metadata.LoadMetadata(existingPdf);
            }

            foreach (var extractedAttachment in extractedAttachments)
            {
                var name = extractedAttachment.NodeName;
                // The choice rests on the extracted file's type, not on the attachment name.
                var type = extractedAttachment.FileInfo.IsPdfFile() ? typeof(EmbeddedPdfInputNode) : typeof(EmbeddedFileInputNode);
                // ActivatorUtilities fills constructor dependencies from the service provider and
                // passes the file path as the extra argument; a type that does not implement
                // IPdfAttachment stops the whole load with ArgumentException.
                if (ActivatorUtilities.CreateInstance(_ServiceProvider, type, extractedAttachment.FileInfo.FullName) is not IPdfAttachment
                    inputNode)
                {
                    throw new ArgumentException(nameof(type),
                        $"Failed to create {type.FullName} for {extractedAttachment.FileInfo}");
                }

                // The node is named after the embedded attachment name, not the random temp file
                // name.
                inputNode.Name = name;
                if (inputNode is BaseInputNode baseInputNode)
                {
                    // Metadata is looked up by the attachment name and merged only into nodes
                    // deriving from BaseInputNode.
                    var embeddedMetadata = metadata.GetMetadataForEmbeddedFile(name);
                    if (embeddedMetadata is not null)
                    {
                        baseInputNode.NodeMetadata.MergeMetadata(embeddedMetadata);
                    }
                }
                attachments.Add(inputNode);
            }

            // All attachments load their data in one call after every node is created, and the
            // method returns only when that load completes.
            await _FileLoader.LoadNodeData(attachments.Select(x => x.GetData()).ToList()).ConfigureAwait(false);
            return attachments;
        }
    }
}

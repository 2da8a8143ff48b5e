/*
 * Immutable record pairing an extracted file's FileInfo with a node name.
 */
using System.IO;

namespace INPUT.Services;

internal record PdfExtractedFile(FileInfo FileInfo, string NodeName);

/*
 * Pairs a video file path with a hash string.
 */
namespace INPUT.Pdf.Lightboard;

public record VfrFileInfo(string VideoFilePath, string VideoFileHash);

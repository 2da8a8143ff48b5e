/*
 * Exports lightboard calculations over an interval to a file path, returning a success flag.
 */
using INPUT.Lightboard;

namespace INPUT.Pdf.Lightboard;

public interface ILightboardDataPdfExporter
{
    Task<bool> ExportData(string filePath, IEnumerable<LightboardCalculation> calculations, VfrFileInfo vfrFileInfo, int intervalStart, int intervalEnd, bool includeSignature);
}

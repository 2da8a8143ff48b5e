/*
 * Loads and saves camera-match data and processed overlay data as files, and exports an overlay
 * image with scanner accuracy and measured lines to a path. The save and export calls report their
 * outcome as a boolean.
 */
using System.IO;

using INPUT.Models;
using INPUT.ViewModels.Tabs.Tools;

using OpenCvSharp;

namespace INPUT.Pdf.CameraMatchOverlay;

public interface ICameraOverlayDataManager
{
    Task<CameraMatchData> LoadCameraMatch(FileInfo file);

    Task<bool> SaveCameraMatch(CameraMatchData data, FileInfo file);

    Task<bool> SaveProcessedOverlay(ProcessedCameraOverlayData data, FileInfo file);

    Task<bool> ExportData(string filePath, Mat overlayImage, PhysicalSize scannerAccuracy, IList<CameraMatchOverlayViewModel.MeasuredLine> measuredLines, bool includeSignature);

    Task<ProcessedCameraOverlayData> LoadOverlayData(FileInfo file);
}

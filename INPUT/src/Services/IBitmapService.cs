/*
 * Contract for producing WPF BitmapSource images from video files, frames, nodes, execution graphs
 * and filter specs, and for saving a frame to a file. Every method is asynchronous, and most take
 * a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Norderio.Ffmpeg.Filters;
using INPUT.Interfaces;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;

namespace INPUT.Services;

public interface IBitmapService
{
    Task<BitmapSource> GetFrameFromVideoAsync(VideoFileInfo videoFileInfo, int? streamIndex, CancellationToken token);
    /// <summary>
    /// keyFrame and imageToUpdate are optional and default to null, so callers can pass a known key
    /// frame and an existing bitmap.
    /// </summary>
    Task<BitmapSource> GetFrameImageAsync(Frame frame, VideoFileInfo file, IFrameStepper frameStepper, CancellationToken cancellationToken, Frame? keyFrame = null, BitmapSource? imageToUpdate = null);
    Task<string> GetPreviewPathForNode(INode node);
    /// <summary>
    /// Unlike the path-returning method above, this returns the image itself and may yield null.
    /// </summary>
    Task<BitmapSource?> GetPreviewForNode(INode node);
    Task<BitmapSource> GetPreviewForExecutionGraph(Lib.Graphs.ExecutionGraph graph);
    Task<BitmapSource?> GetFrameImage(AvFrameWrapper wrapper, BitmapSource? imageToUpdate, Dpi withDpi, CancellationToken token);
    /// <summary>
    /// This overload may return null, unlike the file-and-frame overload below, which always
    /// returns a BitmapSource.
    /// </summary>
    Task<BitmapSource?> GetImageAsync(FilterSpecBase filter, CancellationToken token);
    Task<BitmapSource> GetImageAsync(VideoFileInfo file, Frame frame, FileInputNode fileInputNode, CancellationToken token);
    Task SaveImageAsync(VideoFileInfo file, Frame frame, System.IO.FileInfo outputFile, FileInputNode fileInputNode, CancellationToken token);
    Task<BitmapSource> GetPreviewImage(IInputNode node, CancellationToken token);
}

using System.ComponentModel;
using System.IO;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using INPUT.Execution;
using INPUT.Extensions;
using INPUT.Imaging;
using INPUT.Imaging.LensCorrection;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;

using Microsoft.Extensions.Logging;

using OpenCvSharp;

using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

using Velopack.Locators;

using ImageAlignmentOptions = INPUT.Imaging.LensCorrection.ImageAlignmentOptions;
using ObservableObject = CommunityToolkit.Mvvm.ComponentModel.ObservableObject;
using Window = System.Windows.Window;
using INPUT.Lib.Execution;

/// <summary>
/// Define a panel that can be used to manage a camera overlay, i.e. measurements taken
/// from a camera and the points related to details appearing in that picture.
/// </summary>
namespace INPUT.ViewModels.Tabs.Tools;

/// <summary>
/// Define a panel that can be used to build and manage
/// a camera overlay.
/// </summary>
public partial class CameraMatchOverlayViewModel : ObservableRecipient, IHandleKeyPress, IDiagramDataSource, INotifyPropertyChanged
{
    /// <summary>
    /// Run the graph into the given working directory and return the files it produced.
    /// </summary>
    private async Task<IEnumerable<FileInfo>> RunGraph(DirectoryInfo workingDirectory)
    {
        // The graph writes into whatever folder the output node holds, so it is pointed at the
        // fresh folder before running.
        _OutputNode.WorkingDirectory = workingDirectory;
        
        // Conflicts are always overwritten, so the run never stops to ask the user about an
        // existing file.
        await _ExecutionGraphService.Execute([_OutputNode], () => Task.FromResult<FileConflictStrategy?>(FileConflictStrategy.Overwrite), token);

        // Return resulting files.
        return workingDirectory.EnumerateFiles();
    }

    /// <summary>
    /// Run the graph, correct the resulting images and save them as a processed overlay.
    /// </summary>
    private async Task CompositeGraph()
    {
        // Create the directory for the processed images.
        var workingDirectory = TemporaryDirectory.GetNextSubDir();

        var processedImages = await RunGraph(workingDirectory);
        var files = processedImages.ToList();
        // The count is set before the parallel pass so progress can be reported against it as
        // files finish.
        totalFiles = files.Count;

        // Each file is corrected on its own thread; the loop returns once every file is done or
        // the run is cancelled.
        try
        {
            await Task.Run(() => Parallel.ForEach(files, new ParallelOptions { CancellationToken = token }, ProcessFile), token);
        }
        catch (OperationCanceledException)
        {
        }

        // A cancelled run saves nothing and leaves the working folder where it is.
        if (token.IsCancellationRequested) return;

        var data = new ProcessedCameraOverlayData();


        // Set FirstFrame from the DataSource if it is any of the things it can be.
        var data_source = _OutputNode.Inputs.FirstOrDefault();

        // The first frame comes from the node feeding the output: a subclip's in frame, a marker's
        // source frame, or zero for a whole stream or file; anything else leaves it null.
        switch (data_source)
        {
            case SubclipStreamInputNode { Subclip.InFrame.Index: var in_frame }:
                data.FirstFrame = in_frame;
                break;
            case SubclipInputNode { Subclip.InFrame.Index: var in_frame }:
                data.FirstFrame = in_frame;
                break;
            case MarkerInputNode { SourceFrame.Index: var source_frame }:
                data.FirstFrame = source_frame;
                break;
            case StreamInputNode or FileInputNode:
                data.FirstFrame = 0;
                break;
            default:
                data.FirstFrame = null;
                break;
        }

        // Set processed images: the corrected copies, which lens correction wrote next to the
        // graph's own files under new names.
        data.ProcessedImages = workingDirectory.EnumerateFiles().ExceptBy(files.Select(f => f.FullName), f => f.FullName).ToList();

        // The images are only moved once the overlay is saved, so a failed save leaves them in the
        // working folder.
        var result = await _DataManager.SaveProcessedOverlay(data, outputFile);

        // Give the images an appropriate folder.
        if (result)
        {
            // The folder is named after the output file, for example "scene.ovl" gives "scene
            // Images", made unique if that name is taken.
            var finalFolder = PathHelper.GetUniqueDirectoryName(Path.GetFileNameWithoutExtension(outputFile.FullName) + " Images");

            try
            {
                Directory.Move(workingDirectory.FullName, finalFolder);
            }
            catch (Exception ex)
            {
                // A failed move is logged rather than thrown, since the overlay itself has already
                // been saved.
                _Logger.LogError(ex, "Could not move processed overlay images folder.");
            }
        }
    }
}

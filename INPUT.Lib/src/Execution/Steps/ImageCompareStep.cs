/*
 * Runs an image comparison between a source and an output directory as an execution step,
 * delegating the work to an injected comparer. The comparer's integer progress reports are
 * forwarded to the step's own progress reporting for the current context.
 */
using System;
using System.Threading.Tasks;

namespace INPUT.Lib.Execution.Steps;
internal class ImageCompareStep : ExecutionStep {
    readonly System.IO.DirectoryInfo _SourceDirectory;
    readonly System.IO.DirectoryInfo _OutputDirectory;

    private int _RectSize;
    private IImageComparer _ImageProcessor;

    /// <summary>
    /// The directories are checked for null here, but the comparer is not checked.
    /// </summary>
    public ImageCompareStep(int rectSize, System.IO.DirectoryInfo sourceDirectory, System.IO.DirectoryInfo outputDirectory, IImageComparer comparer) {
        this._RectSize = rectSize;
        this._ImageProcessor = comparer;
        _SourceDirectory = sourceDirectory ?? throw new ArgumentNullException(nameof(sourceDirectory));
        _OutputDirectory = outputDirectory ?? throw new ArgumentNullException(nameof(outputDirectory));
    }

    protected override async Task ExecuteImpl(ExecutionContext context) {

        // A local function is used so the Progress callback can capture the context for each
        // report.
        void progressReporter(int x) => base.ReportProgress(x, context);

        await _ImageProcessor
            .Compare(_RectSize, _SourceDirectory, _OutputDirectory, new Progress<int>(progressReporter))
            .ConfigureAwait(false);

    }
}

/*
 * Averages a directory of BMP frames into one output file, optionally aligning the frames first
 * with an external tool. The work runs inside a temporary directory from the temp file manager,
 * which receives the aligned frames. The output path is fixed at construction by visiting the
 * execution graph. Success is judged only by whether that file exists afterwards.
 */
using System.IO;
using System.Runtime.Versioning;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;

namespace INPUT.Lib.Execution.Steps
{
    /// <summary>
    /// Settings for one frame-averaging run. Alignment is honoured only on Windows.
    /// </summary>
    public class FrameAverageOptions
    {
        public FrameAverageOptions(bool alignImages, bool quickAlign, DirectoryInfo sourceDirectory)
        {
            AlignImages = alignImages;
            QuickAlign = quickAlign;
            SourceDirectory = sourceDirectory;
        }

        public bool AlignImages { get; set; }

        public bool QuickAlign { get; set; }

        public DirectoryInfo SourceDirectory { get; set; }
    }

    public class FrameAverageExecutionStep : ExecutionStep, IHaveOutputPath
    {
        private readonly ITempFileManager _tempFileManager;
        private readonly IProcessManager _processManager;
        private readonly IExternalTools _tools;
        private readonly IFrameAverager _averager;
        private readonly ILocalizer _localizer;
        private readonly ILogger<FrameAverageExecutionStep> _logger;

        public FrameAverageExecutionStep(
            ExecutionGraph executionGraph,
            IOptions<FrameAverageOptions> options,
            ITempFileManager tempFileManager,
            IProcessManager processManager,
            IExternalTools tools,
            IFrameAverager averager,
            ILocalizer localizer,
            ILogger<FrameAverageExecutionStep> logger,
            IServiceProvider serviceProvider)
        {
            _tempFileManager = tempFileManager;
            _processManager = processManager;
            _tools = tools;
            _averager = averager;
            _localizer = localizer;
            _logger = logger;
            Options = options.Value;

            // Computed once here, so later graph changes do not affect it. Single throws unless
            // the visited graph yields exactly one OutputArgument.
            OutputPath = new FrameAverageNodeVisitor(serviceProvider).Visit(executionGraph, IDataProvider.Empty).GetOptions<OutputArgument>().Single().Value;
        }

        private FrameAverageOptions Options { get; }

        /// <inheritdoc/>
        public string? OutputPath { get; }

        protected override async Task ExecuteImpl(ExecutionContext context)
        {
            // Frame alignment
            await _tempFileManager.DoInTempDirectory(async tempDir =>
            {
                IEnumerable<FileInfo> sourceFiles = null!;
                try
                {
                    // On other platforms AlignImages is silently ignored and the raw frames are
                    // averaged.
                    if (Options.AlignImages && OperatingSystem.IsWindows())
                    {
                        var aligned = await ImageAlignmentAsync(Options.SourceDirectory, Options.QuickAlign, tempDir, context.Token).ConfigureAwait(false);
                        // Aligned frames are taken as every file in the temp directory, while
                        // unaligned frames are limited to *.bmp files in the source directory.
                        sourceFiles = aligned.EnumerateFiles();
                    }
                    else
                    {
                        sourceFiles = Options.SourceDirectory.EnumerateFiles("*.bmp");
                    }

                    // The enumerables are lazy, so files are listed only as the averager consumes
                    // them, while the temp directory still exists.
                    await _averager.FrameAverageAsync(sourceFiles.Select(x => x.FullName), OutputPath!, context.Token).ConfigureAwait(false);
                }
                finally
                {
                    (sourceFiles as IDisposable)?.Dispose();
                }
            }, _logger).ConfigureAwait(false);

            // Neither the alignment tool's result nor the averager reports failure here, so a
            // missing output file is the only failure signal. It marks the step Failed and logs an
            // error that reuses the ffmpeg step's title and no-output-file texts.
            if (File.Exists(OutputPath) is false)
            {
                State = ExecutionState.Failed;
                var errorTitle = _localizer[LocalizationKey.FfmpegExecutionStep_Error_Title_Text];
                var outputFileNotExists = _localizer[LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Message_Text];

                context.LogError(new(LocalizationKey.FfmpegExecutionStep_Error_Title_Text, errorTitle, outputFileNotExists, Array.Empty<string>()));
            }
        }

        [SupportedOSPlatform("Windows")]
        private async Task<DirectoryInfo> ImageAlignmentAsync(DirectoryInfo inputDirectory, bool quickAlign, DirectoryInfo outputDirectory, CancellationToken token)
        {
            // With quickAlign, the reference frame is the ordinally first BMP's full path, or
            // null, giving an empty quoted argument, when there are none. Otherwise the literal
            // "0" is passed.
            var referenceFrameName = quickAlign ? inputDirectory.EnumerateFiles("*.bmp").OrderBy(x => x.FullName, StringComparer.Ordinal).FirstOrDefault()?.FullName : "0";
            var arguments = $"\"{inputDirectory}\" \"{referenceFrameName}\" \"{outputDirectory.FullName}\" 100";

            await _processManager.RunProcessAsync(_tools.ImageAlignment, arguments, token).ConfigureAwait(false);

            // Returns the temp directory the tool was told to write into, whether or not the tool
            // wrote anything.
            return outputDirectory;
        }
    }
}

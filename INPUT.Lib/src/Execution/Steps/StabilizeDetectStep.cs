/*
 * Runs FFmpeg as the detection pass of video stabilization. The filter graph's stabilize
 * placeholder is swapped for a detect filter that writes its results to ResultFile, and the video
 * output is discarded. The result file path is fixed at construction inside a random temp
 * directory. That directory is created and registered for cleanup when the step runs. The path is
 * placed in the context before FFmpeg starts, so a StabilizeTransformStep can find it.
 */
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System.IO;

using Path = System.IO.Path;

namespace INPUT.Lib.Execution.Steps;

public class StabilizeDetectStep : FfmpegExecutionStep
{
	public FileInfo ResultFile { get; }
	private DirectoryInfo NodeDirectory { get; }

	public StabilizeDetectStep(Func<IDataProvider, ArgumentsContainer?> containerProvider, IExternalTools tools, ILocalizer stringLocalizer,
							   IProcessManager processManager, IMessenger messenger, ICoreDialogService dialogService, IOutputFormatCodecValidation codecValidation,
							   ILogger<FfmpegExecutionStep> logger, ITempFileManager tempFileManager)
		: base(containerProvider, tools, stringLocalizer, processManager, messenger, dialogService, codecValidation, logger)
	{
		ArgumentNullException.ThrowIfNull(tempFileManager);
		// Only the paths are chosen here; the directory itself is created in ExecuteImpl.
		NodeDirectory = new DirectoryInfo(tempFileManager.GetTempDirectory()).NewRandomDirectory();
		// The random file's extension is replaced with .trf.
		ResultFile = new FileInfo(Path.ChangeExtension(NodeDirectory.NewRandomFile().FullName, "trf"));
	}

	protected override ArgumentsContainer? GetArgumentsContainer(ExecutionContext context)
	{
		ArgumentsContainer? container = base.GetArgumentsContainer(context);

		container?.AddModifier(new GenericArgumentsModifier(options =>
		{
			// Single throws unless exactly one filter complex argument is present.
			FilterComplexArgument complexFilter = options.OfType<FilterComplexArgument>().Single();

			// SingleOrDefault yields null when there is no placeholder, which leaves the filters
			// unchanged while the output is still replaced.
			switch (
				complexFilter.FilterArguments.OfType<StabilizePlaceholderArgument>().SingleOrDefault())
			{
				// replace the placeholder with our detect filter
				case { } placeholder:
					// The detect filter keeps the shakiness setting from the placeholder.
					StabilizeDetectFilter detectFilter = new(ResultFile, placeholder.Shakiness);

					complexFilter.ReplaceArgument(placeholder,
						new ComplexFilterArgument<StabilizeDetectFilter>(detectFilter));
					break;
			}

			// remove output -- we don't care about the video
			options.RemoveWhere(x => x is OutputArgument);

			// make FFmpeg output void/useless
			options.Add(OutputArgument.NullOutput);
		}));

		return container;
	}

	protected override async Task ExecuteImpl(ExecutionContext context)
	{
		try
		{
			NodeDirectory.Create();

			context.AddCleanup(NodeDirectory);

			// publish our location to our transform sibling in case it's already ready
			context.SetData(StabilizeTransformStep.DetectFileContextKey, ResultFile);

			await base.ExecuteImpl(context).ConfigureAwait(false);
		}
		finally
		{
			// refresh after execute since files are added from multiple steps and need to see each other's files
			ResultFile.Refresh();
		}
	}
}

/*
 * Runs ffmpeg for one execution step, with its arguments built by a provider delegate and extended
 * by modifiers taken from the execution context. ExecuteImpl builds the container and caches it in
 * _Container, so that OutputPath reports the final output file. It then checks codec support,
 * creates the output directory and hands control to the base class. The RunProcess and
 * ProcessOutput overrides then post-process the result. RunProcess treats a zero exit code with an
 * empty ffmpeg summary as a failure. ProcessOutput turns ffmpeg's text output into localized
 * errors, using regex and substring checks for known messages and a generic coded message
 * otherwise.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;

namespace INPUT.Lib.Execution.Steps;

public partial class FfmpegExecutionStep : RunProcessExecutionStep, IHaveOutputPath
{
    /// <summary>
    /// A Guid created once per process, boxed and shared by every instance. Code that wants extra
    /// modifiers applied must store an IEnumerable of IArgumentsModifier in the context data under
    /// this exact key.
    /// </summary>
    public static object ArgumentModifierKey { get; } = Guid.NewGuid();

    /// <summary>
    /// Builds a fresh container from a data provider. It is called by GetArgumentsContainer with
    /// the execution context, and by OutputPath with IDataProvider.Empty when no container has been
    /// cached yet.
    /// </summary>
    private readonly Func<IDataProvider, ArgumentsContainer> _containerProvider;
    private readonly IExternalTools _tools;
    private readonly IOutputFormatCodecValidation _codecValidation;
    /// <summary>
    /// Key used to look up a DarArgument in the context data; it may be null.
    /// </summary>
    private readonly object? _executionKey;
    /// <summary>
    /// The last container built by GetArgumentsContainer, including its context-specific modifiers.
    /// Without it, OutputPath would fall back to a container built from empty data, which lacks
    /// those modifiers.
    /// </summary>
    private ArgumentsContainer? _Container;

    public FfmpegExecutionStep(
        Func<IDataProvider, ArgumentsContainer> containerProvider,
        IExternalTools tools,
        ILocalizer stringLocalizer,
        IProcessManager processManager,
        IMessenger messenger,
        ICoreDialogService dialogService,
        IOutputFormatCodecValidation codecValidation,
        ILogger<FfmpegExecutionStep> logger,
        object? executionKey = null)
        : base(processManager, dialogService, stringLocalizer, messenger, logger)
    {
        _containerProvider = containerProvider;
        _tools = tools;
        _codecValidation = codecValidation;
        _executionKey = executionKey;
        Logger = logger;
    }

    private ILogger Logger { get; }

    protected override string GetExecutable(ArgumentsContainer container)
    {
        // On Windows, a codecview filter in any filter_complex argument switches to the archived
        // ffmpeg executable. Before the path is returned, the container is switched to the
        // archived modifiers, so this call changes the container as a side effect.
        if (OperatingSystem.IsWindows() && container.GetOptions<FilterComplexArgument>().SelectMany(x => x.FilterArguments).Any(x => x.FilterName == "codecview"))
        {
            container.UseArchivedModifiers();
            return _tools.FFmpegArchived;
        }

        return _tools.FFmpeg;
    }

    /// <summary>
    /// Before GetArgumentsContainer has run, the path comes from a container built with no data, so
    /// it may differ from the final one, for example without the unique-name change.
    /// SingleOrDefault returns null when there is no OutputArgument and throws when there are
    /// several.
    /// </summary>
    string? IHaveOutputPath.OutputPath => (_Container ?? _containerProvider(IDataProvider.Empty))?.GetOptions<OutputArgument>().SingleOrDefault()?.Value;

    /// <summary>
    /// Constructs an <see cref="ArgumentsContainer"/> from the options stored in <paramref name="context"/>.
    /// </summary>
    /// <param name="context">
    /// An <see cref="ExecutionContext"/> from which options can be retrieved.
    /// </param>
    /// <returns>
    /// An <see cref="ArgumentsContainer"/> containing the arguments for this <see cref="ExecutionStep"/>.
    /// </returns>
    protected override ArgumentsContainer? GetArgumentsContainer(ExecutionContext context)
    {
        // The provider may return null, which is why every later call on the container uses the
        // null-conditional operator.
        var container = _containerProvider(context);
        if (context.TryGetData<DarArgument>(_executionKey, out var dar))
        {
            // The DAR is added only when the arguments contain no DarArgument yet, so a DAR
            // already set in the container is never overridden.
            container?.AddModifier(new GenericArgumentsModifier(options =>
            {
                if (options.OfType<DarArgument>().Any() == false)
                {
                    options.Add(dar);
                }
            }));
        }

        if (context.ConflictStrategy is FileConflictStrategy.MakeUnique)
        {
            // Renames the output file so that an existing file is not overwritten, used only when
            // the context's conflict strategy asks for unique names.
            container?.AddModifier(new MakeOutputFileNameUniqueModifier());
        }

        if (context.TryGetData<IEnumerable<IArgumentsModifier>>(ArgumentModifierKey, out var collection))
        {
            // Extra modifiers are added in collection order, after the DAR and unique-name
            // modifiers.
            foreach (var argumentsModifier in collection)
            {
                container?.AddModifier(argumentsModifier);
            }
        }

        // Caches the container so the later OutputPath lookup in ExecuteImpl sees the same
        // modified arguments.
        return _Container = container;
    }

    /// <summary>
    /// Executes the process represented by this <see cref="ExecutionStep"/>.
    /// </summary>
    /// <param name="context">
    /// An <see cref="ExecutionContext"/> in which this process has been executed.
    /// </param>
    /// <returns>
    /// A <see cref="Task"/> that will complete when the process is done.
    /// </returns>
    protected override async Task ExecuteImpl(ExecutionContext context)
    {
        // A null container skips codec validation entirely and still goes on to run the process.
        var container = GetArgumentsContainer(context);
        if (container is not null)
        {
            // If the codecs are unsupported, the step is marked Failed and returns before any
            // directory is created or any process runs.
            if (_codecValidation.CheckSupport(container) is false)
            {
                State = ExecutionState.Failed;
                return;
            }
        }

        // Make sure output directory exists
        var outputDirectory = Path.GetDirectoryName(((IHaveOutputPath)this).OutputPath);
        // GetDirectoryName returns null for a null path or a root path, and the whitespace check
        // also skips empty results.
        if (string.IsNullOrWhiteSpace(outputDirectory) is false)
        {
            try
            {
                // CreateDirectory does nothing if the directory already exists.
                Directory.CreateDirectory(outputDirectory);
            }
            catch (UnauthorizedAccessException e)
            {
                // Only access errors are caught. They are logged and execution continues, so
                // ffmpeg will then fail to write and report its own error. Other IO exceptions
                // propagate.
                Logger.LogError(e, "User does not have access to this directory: {outputDirectory}", outputDirectory);
            }
        }

        // Proceed as normal
        await base.ExecuteImpl(context).ConfigureAwait(false);
    }

    protected override async Task<RunProcessResult> RunProcess(RunProcessRequest request, CancellationToken token)
    {
        var result = await base.RunProcess(request, token).ConfigureAwait(false);
        // ffmpeg can exit with 0 while writing nothing. For example, output containing "video:0kB
        // audio:0kB" with ExitCode 0 yields a copy of the record with ExitCode 1, so ProcessOutput
        // reports an error. A null Output leaves the result unchanged.
        return result is { ExitCode: 0, Output: { } output } && IsEmptyOutput(output)
            ? result with {ExitCode = 1}
            : result;
    }

    internal static bool IsEmptyOutput(string output)
    {
        // Also internal static so other code in the assembly can run the same empty-output check.
        return EmptyOutputPattern().IsMatch(output);
    }

    protected override Task ProcessOutput(string output, int exitCode, ExecutionContext context)
    {
        // A zero exit code logs nothing; errors are only reported for failed runs, including those
        // forced to 1 by RunProcess.
        if (exitCode != 0)
        {
            // Known errors take precedence: when any match, each is logged to the context and the
            // generic coded message is skipped.
            var foundErrors = FindKnownErrors(output).ToList();
            if (foundErrors.Count > 0)
            {
                Logger.LogError("Found known {NumErrors} errors in ffmpeg output: {FfmpegOutput}", foundErrors.Count, output);
                foreach (var error in foundErrors)
                {
                    context.LogError(error);
                }

                return Task.CompletedTask;
            }

            // Otherwise, report an unknown ffmpeg error
            var messageTemplate = GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_Message_StringFormat_Text);
            var matchedError = GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_DefaultMatchedError_Text);
            var errorcode = GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_ErrorFormat_StringFormat_Text);
            // The first matching case wins, so output containing both "maybe incorrect
            // parameters..." and "incorrect codec parameters" gets code 102. For example, output
            // with only "file duration too long for timebase" formats "104" into the error-code
            // template, and that text goes into the message template. With no match, the localized
            // default text is used.
            switch (output)
            {
                case not null when output.Contains("Filtering and streamcopy cannot be used together", StringComparison.Ordinal):
                    matchedError = string.Format(CultureInfo.InvariantCulture, errorcode, "101");
                    break;
                case not null when output.Contains("maybe incorrect parameters such as bit_rate, rate, width or height", StringComparison.Ordinal):
                    matchedError = string.Format(CultureInfo.InvariantCulture, errorcode, "102");
                    break;
                case not null when output.Contains("incorrect codec parameters", StringComparison.Ordinal):
                    matchedError = string.Format(CultureInfo.InvariantCulture, errorcode, "103");
                    break;
                case not null when output.Contains("file duration too long for timebase", StringComparison.Ordinal):
                    matchedError = string.Format(CultureInfo.InvariantCulture, errorcode, "104");
                    break;
            }

            // Exactly one generic error is logged, and the full output goes to the logger for
            // diagnosis.
            context.LogError(new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_Title_Text,
                string.Format(CultureInfo.InvariantCulture, messageTemplate, matchedError),
                Localizer));
            Logger.LogError("{Output}", output);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Checks each pattern independently and in a fixed order, so one output can yield several
    /// errors, and a null output yields none.
    /// </summary>
    private IEnumerable<ExecutionError> FindKnownErrors(string? output)
    {
        if (output is null)
        {
            yield break;
        }

        // Both messages map to the same no-output-file error.
        if (output.Contains("At least one output file must be specified", StringComparison.Ordinal) ||
            output.Contains("Filter pad has an unconnected output", StringComparison.Ordinal))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoOutputFile_Suggestion_Text));
        }

        if (CannotFindMatchingUnlabeledInput().IsMatch(output) ||
            MediaTypeMismatch().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_AudioVideoMismatch_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_AudioVideoMismatch_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_AudioVideoMismatch_Suggestion_Text));
        }

        if (NegativeValuesUnsupported().IsMatch(output))
        {
            // Both branches need the negative-values failure on the pad filter. Rotation metadata
            // in the output selects the rotation error; otherwise the failure is treated as a
            // concatenation pixel-size problem.
            if (output.Contains("displaymatrix: rotation of", StringComparison.Ordinal))
            {
                yield return new ExecutionError(
                    LocalizationKey.FfmpegExecutionStep_Error_VideoRotationMetadata_Title_Text,
                    GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_VideoRotationMetadata_Message_Text),
                    Localizer,
                    GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_VideoRotationMetadata_Suggestion_Text));
            }
            else
            {
                yield return new ExecutionError(
                    LocalizationKey.FfmpegExecutionStep_Error_ConcatenatePixelSize_Title_Text,
                    GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_ConcatenatePixelSize_Message_Text),
                    Localizer,
                    GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_ConcatenatePixelSize_Suggestion_Text));
            }
        }


        if (CouldNotWriteHeader().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_IncompatibleOutputFormat_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_IncompatibleOutputFormat_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_IncompatibleOutputFormat_Suggestion_Text));
        }

        if (ErrorOpeningEncoder().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_PixelDimensionsBitRate_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_PixelDimensionsBitRate_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion1_Text),
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion2_Text));
        }

        if (StreamCopyRequestedForFilteredInput().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_SameAsInput_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_SameAsInput_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_SameAsInput_Suggestion_Text));
        }

        if (InputLinkParametersDoNotMatchOutputLink().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_VariableSampleAspectRatios_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_VariableSampleAspectRatios_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_VariableSampleAspectRatios_Suggestion_Text));
        }

        if (PadInputAreaInvalid().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_CanvasEditorDimensions_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_CanvasEditorDimensions_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_CanvasEditorDimensions_Suggestion_Text));
        }

        // Plain ordinal substring checks are used where the message has no variable parts.
        if (output.Contains("No space left on device", StringComparison.Ordinal))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_NoSpace_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoSpace_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoSpace_Suggestion_Text));
        }

        if (H264MallocFailed().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_H264Encoding_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_H264Encoding_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_H264Encoding_Suggestion1_Text),
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_H264Encoding_Suggestion2_Text),
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_H264Encoding_Suggestion3_Text));
        }

        if (AutomaticEncoderSelectionFailed().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_NoVideoOutput_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoVideoOutput_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_NoVideoOutput_Suggestion_Text));
        }

        // This matches "Permission denied" anywhere in the output, and it is reported as the
        // output file being in use.
        if (PermissionDenied().IsMatch(output))
        {
            yield return new ExecutionError(
                LocalizationKey.FfmpegExecutionStep_Error_OutputFileInUse_Title_Text,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_OutputFileInUse_Message_Text),
                Localizer,
                GetLocalizedString(LocalizationKey.FfmpegExecutionStep_Error_OutputFileInUse_Suggestion_Text));
        }
    }

    /// <summary>
    /// Thin wrapper so error construction reads uniformly; it returns whatever the localizer
    /// returns for the key.
    /// </summary>
    private string GetLocalizedString(LocalizationKey key)
    {
        return Localizer.GetString(key);
    }

    /// <summary>
    /// The match ignores case and allows any whitespace, including newlines, between the video and
    /// audio sizes.
    /// </summary>
    [GeneratedRegex(@"video:0kB\s+audio:0kB", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex EmptyOutputPattern();

    [GeneratedRegex(@"Cannot find a matching stream for unlabeled input .* on filter Parsed_concat_.*")]
    private static partial Regex CannotFindMatchingUnlabeledInput();

    [GeneratedRegex(@"Media type mismatch between the 'Parsed_.*' filter output .* \(video\) and the 'Parsed_concat_.*' filter input .* \(audio\)")]
    private static partial Regex MediaTypeMismatch();

    /// <summary>
    /// Requires the pad configuration failure on the line right after the negative-values message:
    /// one line of any text, then a newline.
    /// </summary>
    [GeneratedRegex(@"Negative values are not acceptable\.[^\n]*\n[^\n]*Failed to configure input pad on Parsed_pad_.*")]
    private static partial Regex NegativeValuesUnsupported();

    [GeneratedRegex(@"Could not write header for output file .* \(incorrect codec parameters \?\): Invalid argument")]
    private static partial Regex CouldNotWriteHeader();

    [GeneratedRegex(@"Error while opening encoder for output stream .* - maybe incorrect parameters such as bit_rate, rate, width or height")]
    private static partial Regex ErrorOpeningEncoder();

    /// <summary>
    /// The unescaped dot before "Filtering" matches any character.
    /// </summary>
    [GeneratedRegex(@"Streamcopy requested for output stream [^,]*, which is fed from a complex filtergraph. Filtering and streamcopy cannot be used together")]
    private static partial Regex StreamCopyRequestedForFilteredInput();

    [GeneratedRegex(@"Parsed_concat[^\]]*\] Input link .* parameters \(.*\) do not match the corresponding output link .* parameters \(.*\)")]
    private static partial Regex InputLinkParametersDoNotMatchOutputLink();

    /// <summary>
    /// The sizes are matched as digits and colons only, so a size written in any other form will
    /// not match.
    /// </summary>
    [GeneratedRegex(@"Parsed_pad[^]]*] Input area [\d:]* not within the padded area [\d:]* or zero-sized")]
    private static partial Regex PadInputAreaInvalid();

    /// <summary>
    /// The leading "264" matches both "x264" and "h264" prefixes.
    /// </summary>
    [GeneratedRegex(@"264 \[error\]: malloc of size \d* failed")]
    private static partial Regex H264MallocFailed();

    [GeneratedRegex(@"Automatic encoder selection failed for output stream [^\.]*. Default encoder for format wav \(codec none\) is probably disabled\.")]
    private static partial Regex AutomaticEncoderSelectionFailed();

    [GeneratedRegex(@"Permission denied")]
    private static partial Regex PermissionDenied();
}

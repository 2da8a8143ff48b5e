/*
 * Runs ffmpeg with its output sent to standard output and no video frames written, then reads the
 * video size ffmpeg reports for the output stream and stores it in the execution context under the
 * step's key. GetArgumentsContainer rewrites the arguments before the run. ProcessLine watches
 * each line: it waits for the output header, then takes the first video stream size after it and
 * cancels the process through the shared CancellationManager. Because cancelling mid-run is the
 * normal path, ExecuteImpl marks the step a success whether or not a size was found.
 */
using System.Text.RegularExpressions;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Extensions;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System.Globalization;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.Lib.Execution.Steps
{
    public partial class DarArgumentExecutionStep : FfmpegExecutionStep
    {
        private ILogger<DarArgumentExecutionStep> Logger { get; }

        private readonly CancellationManager _Manager = new();
        /// <summary>
        /// Key under which the DarArgument result is read and written in the ExecutionContext; it
        /// is also passed to the base step.
        /// </summary>
        private readonly object _Key;

        public DarArgumentExecutionStep(Func<IDataProvider, ArgumentsContainer> containerProvider,
            object executionKey,
            IExternalTools tools, ILocalizer stringLocalizer,
            IProcessManager processManager, IMessenger messenger, ICoreDialogService dialogService,
            Execution.Utilities.IOutputFormatCodecValidation codecValidation,
            ILogger<DarArgumentExecutionStep> logger)
            : base(containerProvider, tools, stringLocalizer, processManager, messenger, dialogService, codecValidation, logger, executionKey)
        {
            this._Key = executionKey;
            this.Logger = logger;
            // The run is usually ended by cancellation in ProcessLine, so process-failure logging
            // is turned off.
            this.SuppressProcessFailedLogs = true;
        }

        protected override async Task ExecuteImpl(ExecutionContext context)
        {
            // Reset so that a reused step again waits for the output header before matching sizes.
            _FoundOutput = false;
            await base.ExecuteImpl(context).ConfigureAwait(false);

            if(!context.TryGetData(this._Key, out DarArgument? result))
            {
                Logger.LogInformation("Could not find DarArgument parameters.");
            }

            // Success is set even when no size was stored; callers must check the context
            // themselves.
            this.State = ExecutionState.Success;
        }

        protected override INPUT.Lib.Arguments.ArgumentsContainer? GetArgumentsContainer(ExecutionContext context)
        {
            var result = base.GetArgumentsContainer(context);
            // The modifier only acts when an OutputArgument exists; otherwise the options are left
            // unchanged and no extra switches are added.
            result?.AddModifier(new GenericArgumentsModifier((options) =>
            {
                var original = options.OfType<OutputArgument>().FirstOrDefault();
                if (original != null)
                {
                    options.Remove(original);

                    var replacement = new OutputArgument("pipe:1");
                    // Carries over the original output's own modifier arguments so that only the
                    // destination changes.
                    replacement.ModifierArguments.AddRange(original.ModifierArguments);

                    options.Add(replacement);

                    options.Add(new SimpleSwitchArgument("-movflags", "frag_keyframe+empty_moov"));

                    options.Add(new SimpleSwitchArgument("-vframes", "0"));
                }
            }));
            return result;
        }

        protected override CancellationToken GetToken(ExecutionContext context)
        {
            // Each run takes a fresh token from the manager, which ProcessLine later cancels.
            return this._Manager.GetNextToken();
        }

        protected override Task ProcessOutput(string output, int exitCode, ExecutionContext context)
        {
            // Output is deliberately ignored; the result comes only from ProcessLine.
            return Task.CompletedTask;
        }

        private bool _FoundOutput;

        protected override void ProcessLine(string line, ExecutionContext context)
        {
            base.ProcessLine(line, context);
            if(!_FoundOutput)
            {
                // Lines before the "Output #N" header describe the input streams, so their sizes
                // are skipped.
                _FoundOutput = OutputRegex().IsMatch(line);
                return;
            }

            var m = DarRegex().Match(line);
            if (m.Success)
            {
                // For a line such as "Stream #0:0: Video: h264, yuv420p, 1920x1080, ..." this
                // yields 1920 and 1080; a digit run beyond int range makes Convert.ToInt32 throw.
                int width = Convert.ToInt32(m.Groups["Width"].Value, CultureInfo.InvariantCulture);
                int height = Convert.ToInt32(m.Groups["Height"].Value, CultureInfo.InvariantCulture);
                // A 0x0 size is not stored, but the process is still cancelled.
                if (width != 0 || height != 0)
                {
                    context.SetData(this._Key, new DarArgument(width, height));
                }
                this._Manager.Cancel();
            }
        }

        [GeneratedRegex("Output\\ \\#\\d+")]
        private static partial Regex OutputRegex();

        [GeneratedRegex("Stream.*Video.*,\\ (?<Width>\\d+)x(?<Height>\\d+),?\\ ")]
        private static partial Regex DarRegex();
    }
}

/*
 * Swaps a stabilize placeholder in the ffmpeg complex filter for a transform filter that reads a
 * detect file. The base step builds the arguments container. This override then takes the detect
 * file from the execution context under DetectFileContextKey and queues a modifier that does the
 * swap. The file must therefore be stored in the context before this step builds its arguments.
 */
using System;
using System.IO;
using System.Linq;

using CommunityToolkit.Mvvm.Messaging;

using Norderio.Ffmpeg.Filters;

using Microsoft.Extensions.Logging;

using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Properties;
using INPUT.Lib.Settings;

namespace INPUT.Lib.Execution.Steps
{
    /// <summary>
    /// Ffmpeg step that replaces the <see cref="StabilizePlaceholderArgument"/> in the complex filter
    /// with a <see cref="Norderio.Ffmpeg.Filters.StabilizeTransformFilter"/> reading the detect file
    /// supplied by the execution context.
    /// </summary>
    public class StabilizeTransformStep : FfmpegExecutionStep
    {
        public StabilizeTransformStep(Func<IDataProvider, ArgumentsContainer> containerProvider,
                                      IExternalTools tools,
                                      ILocalizer stringLocalizer,
                                      Services.IProcessManager processManager,
                                      IMessenger messenger,
                                      Services.ICoreDialogService dialogService,
                                      IOutputFormatCodecValidation codecValidation,
                                      ILogger<FfmpegExecutionStep> logger)
            : base(containerProvider, tools, stringLocalizer, processManager, messenger, dialogService, codecValidation, logger)
        {
        }

        /// <summary>
        /// Context key under which the execution supplies the stabilize detect file.
        /// </summary>
        public static string DetectFileContextKey { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Throws InvalidOperationException when the context holds no FileInfo under the key, even
        /// if the base returns no container.
        /// </summary>
        protected override ArgumentsContainer GetArgumentsContainer(ExecutionContext context)
        {
            var container = base.GetArgumentsContainer(context);
            // The key is a GUID created once when the type is initialised, so only code that reads
            // DetectFileContextKey can supply the file.
            if (!context.TryGetData<FileInfo>(DetectFileContextKey, out var detectFile))
            {
                throw new InvalidOperationException("Execution did not provide a stabilize detect file.");
            }

            if (container is not null)
            {
                container.AddModifier(new GenericArgumentsModifier(options =>
                {
                    // Single throws unless the options hold exactly one FilterComplexArgument.
                    var complexFilter = options.OfType<FilterComplexArgument>().Single();
                    // At most one placeholder is allowed; with none, the filter is left unchanged.
                    var placeholder = complexFilter.FilterArguments.OfType<StabilizePlaceholderArgument>().SingleOrDefault();
                    if (placeholder is not null)
                    {
                        // The transform filter keeps the placeholder's Smoothing value and uses
                        // the detect file captured from the context.
                        var replacement = new ComplexFilterArgument<StabilizeTransformFilter>(new StabilizeTransformFilter(detectFile, placeholder.Smoothing));
                        complexFilter.ReplaceArgument(placeholder, replacement);
                    }
                }));
            }

            return container;
        }
    }
}

/*
 * Runs FFmpeg with a prepared argument set to produce a frame MD5 output. At construction the
 * arguments get a modifier that forces a drop video-sync option. The execution graph is walked
 * with a frame-MD5 visitor to find the output path. The base class later asks for the executable
 * and the arguments through the two overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Graphs;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps;

public class FrameMd5ExecutionStep : RunProcessExecutionStep, IHaveOutputPath {
    private readonly ArgumentsContainer _ArgumentsContainer;
    private readonly IExternalTools _Tools;
    public string OutputPath { get; }


    public FrameMd5ExecutionStep(ArgumentsContainer argumentsContainer, ExecutionGraph executionGraph, IExternalTools tools, IProcessManager processManager, ICoreDialogService dialogService, ILocalizer stringLocalizer, IMessenger messenger, ILogger<FrameMd5ExecutionStep> logger, IServiceProvider provider)
        : base(processManager, dialogService, stringLocalizer, messenger, logger) {
        _ArgumentsContainer = argumentsContainer ?? throw new ArgumentNullException(nameof(argumentsContainer));
        _Tools = tools;
        // The modifier is registered before any run, so every argument list built from this
        // container carries it.
        _ArgumentsContainer.AddModifier(new AlwaysAttachVsyncDropModifier());

        var visitor = new FrameMd5NodeVisitor(provider);

        var data = visitor.Visit(executionGraph, IDataProvider.Empty);

        // Single() throws unless the visited graph yields exactly one output argument, so a graph
        // without an output fails at construction.
        OutputPath = data.GetOptions<OutputArgument>().Single().Value;
    }

    /// <summary>
    /// The container is ignored; the configured FFmpeg path is always returned.
    /// </summary>
    protected override string GetExecutable(ArgumentsContainer container) {
        return _Tools.FFmpeg;
    }

    protected override ArgumentsContainer GetArgumentsContainer(ExecutionContext context) {
        return _ArgumentsContainer;
    }

    // This is a workaround for the fact that we don't always want to drop frames
    // for FrameMd5 if we are inserting watermarks etc

    private class AlwaysAttachVsyncDropModifier : IArgumentsModifier {
        /// <summary>
        /// Removing any existing video-sync options before adding one leaves exactly one, set to
        /// Drop.
        /// </summary>
        public void ModifyArguments(List<IOption> options) {
            options.RemoveAll(x => x is VideoSyncArgument);
            options.Add(new VideoSyncArgument(VideoSyncOption.Drop));
        }
    }

}

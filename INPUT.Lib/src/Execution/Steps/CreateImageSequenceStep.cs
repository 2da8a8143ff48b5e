/*
 * Runs FFmpeg to write the frames of the graph's root nodes as numbered BMP files in the output
 * directory. The base process step supplies the executable and arguments through the overrides
 * here. The arguments come from visiting a new graph that holds only the root items. Modifiers
 * then add frame-dropping sync, add an image2 output and remove audio from the filter graph.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Graphs;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps;

internal class CreateImageSequenceStep : RunProcessExecutionStep
{
  public CreateImageSequenceStep(ExecutionGraph graph, DirectoryInfo outputDirectory, IExternalTools tools, IProcessManager processManager, ICoreDialogService dialogService, ILocalizer stringLocalizer, IMessenger messenger, ILogger<CreateImageSequenceStep> logger, IServiceProvider serviceProvider) : base(processManager, dialogService, stringLocalizer, messenger, logger)
  {
    _OutputDirectory = outputDirectory;
    _Tools = tools;
    _ServiceProvider = serviceProvider;
    _Graph = graph;
  }

  protected override string GetExecutable(ArgumentsContainer container)
  {
    return _Tools.FFmpeg;
  }

  protected override ArgumentsContainer GetArgumentsContainer(ExecutionContext context)
  {
    // Builds a fresh ExecutionGraph holding just the root items of the stored graph, adding each
    // one in turn, instead of visiting the stored graph directly.
    ExecutionGraph graph = _Graph.GetRootItems().Aggregate(new ExecutionGraph(),
      (eGraph, nodeData) =>
      {
        eGraph.Add(nodeData);
        return eGraph;
      });

    var container = new FfmpegNodeVisitor(_ServiceProvider).Visit(graph, context);

    container.AddModifier(new GenericArgumentsModifier(options =>
    {
      options.Add(new VideoSyncArgument(VideoSyncOption.Drop));
      // FFmpeg expands %05d into a five-digit, zero-padded frame number, giving names such as
      // 00001.bmp and 00002.bmp.
      options.Add(new OutputArgument(Path.Combine(_OutputDirectory.FullName, "%05d.bmp"))
      {
        ModifierArguments =
        {
          new ForceOutputCodecArgument("image2"),
        },
      });
    }));

    container.AddModifier(new RemoveAudioOutputFromFilterGraphModifier());
    return container;
  }

  private DirectoryInfo _OutputDirectory;

  private IExternalTools _Tools;

  private IServiceProvider _ServiceProvider;
  private readonly ExecutionGraph _Graph;
}

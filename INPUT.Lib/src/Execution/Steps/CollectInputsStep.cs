using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

#pragma warning restore SYSLIB1045 // Convert to 'GeneratedRegexAttribute'.

namespace INPUT.Lib.Execution.Steps;

public partial class CollectInputsStep : RunProcessExecutionStep
{
  /// <summary>
  /// One probe run is queued per pair of a graph node and one execution graph of one of its
  /// previous items, so a node with several inputs yields several entries.
  /// </summary>
  private record ProcessInput(INodeData Node, ExecutionGraph InputExecutionGraph);
  public CollectInputsStep(ExecutionGraph graph, IExternalTools tools, IProcessManager processManager, ICoreDialogService dialogService, ILocalizer stringLocalizer, IMessenger messenger, ILogger<CollectInputsStep> logger, IServiceProvider serviceProvider) : base(processManager, dialogService, stringLocalizer, messenger, logger)
  {
    _Tools = tools;
    _ServiceProvider = serviceProvider;

    // Built lazily so the graph is only walked when the step first needs the queue.
    _InputsToProcess = new(() =>
    {
      Queue<ProcessInput> queue = new();
      foreach (var node in graph)
      {
        foreach (var result in graph.GetPreviousItems(node).SelectMany(input => graph.GetExecutionGraphs(input), (input, inputGraph) => new ProcessInput(node, inputGraph)))
        {
          queue.Enqueue(result);
        }
      }
      return queue;
    });

    // Every node in the graph gets an entry up front, so nodes with no queued input still receive
    // an empty result in ExecuteImpl.
    _ResultsByNode = new(() => graph.ToDictionary(x => x, a => new ProcessedInputsData()));
  }

  internal Dictionary<INodeData, ProcessedInputsData> ResultsByNode => _ResultsByNode.Value;

  protected override string GetExecutable(ArgumentsContainer container)
  {
    return _Tools.FFmpeg;
  }

  protected override async Task ExecuteImpl(ExecutionContext context)
  {
    // If you have anything to do, do it.
    if (InputsToProcess.TryPeek(out _)) await base.ExecuteImpl(context).ConfigureAwait(false);

    // Otherwise, finish up.
    foreach (var result in ResultsByNode)
    {
      // Results are published even when nothing was probed, so later steps always find data for
      // each node.
      context.SetData(result.Key, result.Value);
    }
    // Success is reported regardless of individual probe outcomes; missing values show up as -1
    // frame rates or absent sizes instead.
    State = ExecutionState.Success;
  }

  protected override ArgumentsContainer GetArgumentsContainer(ExecutionContext context)
  {
    // Returning null when the peeked entry is null leaves it to the base class to handle there
    // being no arguments.
    if (InputsToProcess.Peek() is not {} processInput) return null!;

    var container = new FfmpegNodeVisitor(_ServiceProvider).Visit(processInput.InputExecutionGraph, context);

    container.AddModifier(new RemoveAudioOutputFromFilterGraphModifier());

    container.AddModifier(new GenericArgumentsModifier(options =>
    {
      // We need this, or we have no ability to control how many frames arrive.
      if (!options.OfType<VideoSyncArgument>().Any())
      {
        options.Add(new VideoSyncArgument(VideoSyncOption.Drop));
      }

      // Find the remove the existing output.
      if (options.OfType<OutputArgument>().FirstOrDefault() is { } existingOutput)
      {
        // The graph's own output is dropped so that only the single-frame pipe output below is
        // written.
        options.Remove(existingOutput);
      }

      // Instead of directly returning the input to the pipe, as we did in SniffBitmaps, we use a metadata based stream.
      // This allows us to parse the odd-values Height and Width.
      var output = new OutputArgument("pipe:1");
      output.ModifierArguments.Add(new ForceOutputCodecArgument("image2"));
      // One frame is enough to learn the output size; ProcessLine cancels the run once that stream
      // line is seen.
      output.ModifierArguments.Add(new LimitVideoFramesArgument(1));

      options.Add(output);
    }));

    return container;
  }

  /// <summary>
  /// Called after each run regardless of exit code: the current input is consumed, and another run
  /// follows only while inputs remain.
  /// </summary>
  protected override bool ShouldRetry(int exitCode, string rawOutput, ExecutionContext context)
  {
    // Reset so the next run's stream lines are read as input lines again until its own "Output #"
    // header appears.
    _FoundOutput = false;
    InputsToProcess.Dequeue();
    return InputsToProcess.Count > 0;
  }

  private bool _FoundOutput;


  protected override void ProcessLine(string line, ExecutionContext context)
  {
    base.ProcessLine(line, context);

    Match match = VideoStreamRegex().Match(line);

    // Matches Stream output lines.
    if (match.Success is true)
    {
      // The queue head is the input of the run in progress; it is dequeued only in ShouldRetry.
      ProcessInput processInput = InputsToProcess.Peek();

      ProcessedInputsData inputsData = ResultsByNode[processInput.Node];

      // If we haven't actually found the output yet, we can use the SAR and TBR values.
      if (!_FoundOutput)
      {
        // First, try and match the Sample Aspect Ratio.
        Match sarMatch = SarRegex().Match(line);

        //@formatter:off
        if (sarMatch is { Success: true,  Value: {} sar} && string.IsNullOrWhiteSpace(sar) is false)
        {
          inputsData.SarValues.Add(sar);
        }
        else
        {
          // No usable SAR on this stream line; SetSar is flagged instead of adding a value.
          inputsData.SetSar = true;
        }
        //    @formatter:on

        Match tbrMatch = TbrRegex().Match(line);

        // tbr is preferred over fps; each input stream line adds exactly one frame rate, falling
        // back to -1.
        if (tbrMatch    is { Success: true } &&
            double.TryParse(tbrMatch.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double tbr))
        {
          inputsData.InputFrameRates.Add(tbr);
          return;
        }

        Match fpsMatch = FpsRegex().Match(line);

        if (fpsMatch    is { Success: true } &&
            double.TryParse(fpsMatch.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double fps))
        {
          inputsData.InputFrameRates.Add(fps);
          return;
        }

        // If we weren't able to parse AT LEAST ONE Frame Rate, then we set it as -1.
        inputsData.InputFrameRates.Add(-1d);
        return;
      }

      // Otherwise, this is the final output, and we can parse the metadata.
      if (int.TryParse(match.Groups["Width"].Value, out int width) && int.TryParse(match.Groups["Height"].Value, out int height))
      {
        inputsData.InputSizes.Add(new Size(width, height));
      }

      // And we must issue a cancellation.
      _Manager.Cancel();

      return;
    }

    // Checked after the stream test so the "Output #" line itself is not parsed as a stream, and
    // once true it stays set for the rest of the run.
    if (_FoundOutput is false)
    {
      _FoundOutput = IsOutput().IsMatch(line);
    }
  }

  /// <summary>
  /// Each run takes a fresh token from the manager, so the cancellation issued for one input does
  /// not affect the next.
  /// </summary>
  protected override CancellationToken GetToken(ExecutionContext context) => _Manager.GetNextToken();
  /// <summary>
  /// The greedy ".*" means Width and Height come from the last "NxM" on the line.
  /// </summary>
  [GeneratedRegex("Stream .* Video: .* (?<Width>\\d+)x(?<Height>\\d+)")]
  private static partial Regex VideoStreamRegex();
  [GeneratedRegex("(?<=SAR )\\d+(\\.\\d+)?:\\d+(\\.\\d+)?")]
  private static partial Regex SarRegex();
  /// <summary>
  /// \b with the lookahead takes a number such as "29.97" only when it is directly followed by "
  /// tbr".
  /// </summary>
  [GeneratedRegex("\\b\\d+(?:\\.\\d+)?(?= tbr)")]
  private static partial Regex TbrRegex();
  [GeneratedRegex("\\b\\d+(?:\\.\\d+)?(?= fps)")]
  private static partial Regex FpsRegex();
  [GeneratedRegex("Output #\\d+")]
  private static partial Regex IsOutput();

  private readonly Lazy<Queue<ProcessInput>> _InputsToProcess;
  private readonly Lazy<Dictionary<INodeData, ProcessedInputsData>> _ResultsByNode;
  private readonly CancellationManager _Manager = new();

  private Queue<ProcessInput> InputsToProcess => _InputsToProcess.Value;
  private IExternalTools _Tools;
  private IServiceProvider _ServiceProvider;
}

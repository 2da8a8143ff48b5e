/*
 * Makes a one-frame BMP preview for a single input node with FFmpeg, unless the node already
 * points at an existing preview file. It awaits the index service's file lookup for the node and
 * stores a new random path in the preview directory on the node. It then builds arguments from the
 * node's first execution graph, narrowed to one video stream, and runs FFmpeg with overwrite,
 * frame-dropping sync and a one-frame image2 output. If no file exists at that path afterwards,
 * the step is marked Failed.
 */
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.Indexing;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.Versioning;

namespace INPUT.Lib.Execution.Steps;

#pragma warning disable CA1416 // This call site is reachable on all platforms.

[SupportedOSPlatform("Windows")]
[SupportedOSPlatform("Linux")]
internal class CreatePreviewImageStep : ExecutionStep
{
  public CreatePreviewImageStep(IInputNodeData inputNode, DirectoryInfo previewDir, IProcessManager processManager, IExternalTools tools, IIndexService indexService, IServiceProvider serviceProvider) : base()
  {
    _InputNode = inputNode;
    _PreviewDir = previewDir;
    _ProcessManager = processManager;
    _Tools = tools;
    _IndexService = indexService;
    _ServiceProvider = serviceProvider;
  }

  protected override async Task ExecuteImpl(ExecutionContext context)
  {
    // For now, skip existing images.
    if (_InputNode.PreviewImage is not null && File.Exists(_InputNode.PreviewImage) is true)
    {
      return;
    }

    // The returned file info is not used here; the lookup is awaited before the path is assigned
    // and the arguments are built.
    await _IndexService.GetFileInfo(_InputNode, null, context.Token).ConfigureAwait(false);

    //NOTE: We set this early to allow multiple invocations to work.
    // Some external updater will use the path to set the PreviewImageData.
    string imagePath = GetPreviewImagePath();
    _InputNode.PreviewImage = imagePath;

    // First throws if the node yields no execution graphs, so a node without any graph fails here.
    ExecutionGraph graph = _InputNode.GetExecutionGraphs().First();

    var container = new FfmpegNodeVisitor(_ServiceProvider).Visit(graph, context);

    // Adjusts the stream indexing to use only the first index in the single stream.
    container.AddModifier(new SingleVideoStreamModifier());

    container.Add(new OverwriteOutputArgument());
    container.Add(new OutputArgument(imagePath)
    {
      ModifierArguments =
      {
        new VideoSyncArgument(VideoSyncOption.Drop),
        new ForceOutputCodecArgument("image2"),
        new LimitVideoFramesArgument(1),
      },
    });

    string executable = _Tools.FFmpeg;
    // The process exit code is not inspected; success is judged only by whether the image file
    // exists afterwards.
    await _ProcessManager.RunProcessAsync(executable, container.BuiltArgument, context.Token).ConfigureAwait(false);

    if (File.Exists(imagePath) is false)
    {
      State = ExecutionState.Failed;
      return;
    }

    _InputNode.PreviewImage = imagePath;
  }

  private string GetPreviewImagePath()
  {
    // Whatever extension the random file name has is replaced with bmp, so the image2 output
    // writes a bitmap.
    string filename = _PreviewDir.NewRandomFile().FullName;
    return Path.ChangeExtension(filename, "bmp");
  }

  private IInputNodeData _InputNode;
  private DirectoryInfo _PreviewDir;
  private IProcessManager _ProcessManager;
  private IExternalTools _Tools;
  private IIndexService _IndexService;
  private IServiceProvider _ServiceProvider;
}

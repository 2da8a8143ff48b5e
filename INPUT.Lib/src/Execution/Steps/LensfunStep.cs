/*
 * Finds the video's aspect ratio with a short ffmpeg probe and writes a Lensfun database for it.
 * When the graph holds a Lensfun node, ExecuteImpl reserves a temp database path and runs the base
 * ffmpeg step. Its arguments come from a copy of the graph cut at the first Lensfun node and sent
 * to a null pipe output. ProcessLine watches for a video stream line after the "Output #" header,
 * writes the node's database XML for that width-to-height ratio, queues a LensfunModifier under
 * ArgumentModifierKey, and cancels the process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Utilities;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Steps;

public partial class LensfunStep : FfmpegExecutionStep
{
    /// <summary>
    /// Set once the "Output #" header has been seen, so only output stream lines are checked for
    /// dimensions and input stream lines are ignored. It is never reset.
    /// </summary>
    private bool _FoundOutput;
    /// <summary>
    /// Supplies the token for the ffmpeg run through GetToken. Cancel is called as soon as a stream
    /// size line matches, which ends the probe early.
    /// </summary>
    private readonly CancellationManager _Manager = new();
    /// <summary>
    /// Per-instance key under which GetArgumentsContainer hands the Lensfun node from the cloned
    /// graph to ProcessLine.
    /// </summary>
    private readonly Guid _NodeDataKey = Guid.NewGuid();

    private readonly ExecutionGraph _Graph;
    private readonly ITempFileManager _TempFileManager;
    private readonly IServiceProvider _ServiceProvider;

    private string? DbPath { get; set; }

    public LensfunStep(ExecutionGraph graph,
        Func<IDataProvider, ArgumentsContainer> containerProvider, object executionKey, ITempFileManager tempFileManager,
        IExternalTools tools, ILocalizer stringLocalizer, IProcessManager processManager, IMessenger messenger,
        ICoreDialogService dialogService, IOutputFormatCodecValidation codecValidation, ILogger<FfmpegExecutionStep> logger,
        IServiceProvider serviceProvider)
        : base(containerProvider, tools, stringLocalizer, processManager, messenger, dialogService, codecValidation, logger, executionKey)
    {
        _Graph = graph;
        _TempFileManager = tempFileManager;
        _ServiceProvider = serviceProvider;

        SuppressProcessFailedLogs = true;
    }

    protected override async Task ExecuteImpl(ExecutionContext context)
    {
        if (_Graph.OfType<LensfunNodeData>().Any())
        {
            DbPath = new DirectoryInfo(_TempFileManager.GetTempDirectory())
                .NewRandomFile()
                .FullName;

            context.AddCleanup(new FileInfo(DbPath));

            await base.ExecuteImpl(context).ConfigureAwait(false);
        }

        // Success is set whether or not a Lensfun node existed.
        State = ExecutionState.Success;
    }

    protected override ArgumentsContainer GetArgumentsContainer(ExecutionContext context)
    {
        // Works on a clone so that the removals below leave the shared graph unchanged.
        var clone = _Graph.Clone();

        var nodeData = clone.OfType<LensfunNodeData>().First();
        context.SetData(_NodeDataKey, nodeData);

        // Everything downstream of the Lensfun node is dropped, then the node itself, so the probe
        // runs only what feeds into it. ToList is needed because Remove changes the clone during
        // iteration.
        foreach (var toRemove in clone.GetAllNextItems(nodeData).ToList())
        {
            clone.Remove(toRemove, false);
        }

        clone.Remove(nodeData, true);

        var visitor = new FfmpegNodeVisitor(_ServiceProvider);

        var container = visitor.Visit(clone, context);

        // The real output is replaced by a null-codec pipe output limited to zero video frames, so
        // ffmpeg reports the output stream without encoding anything.
        container?.AddModifier(new GenericArgumentsModifier(options =>
            {
                // Find and remove OutputArgument
                var output = options.OfType<OutputArgument>().FirstOrDefault();
                if (output != null)
                {
                    options.Remove(output);
                }

                // Add stdout output

                options.Add(new OutputArgument("pipe:1")
                {
                    ModifierArguments = { new ForceOutputCodecArgument("null") }
                });

                // Force pipe:1 to be a valid file
                options.Add(new SimpleSwitchArgument("-movflags", "frag_keyframe+empty_moov"));

                // Stop output as early as possible
                options.Add(new SimpleSwitchArgument("-vframes", "0"));
            }));

        return container;
    }

    /// <summary>
    /// Nothing is done with the full output; all parsing happens line by line in ProcessLine.
    /// </summary>
    protected override Task ProcessOutput(string output, int exitCode, ExecutionContext context) => Task.CompletedTask;

    protected override CancellationToken GetToken(ExecutionContext context) => _Manager.GetNextToken();

    protected override void ProcessLine(string line, ExecutionContext context)
    {
        base.ProcessLine(line, context);

        if (!_FoundOutput)
        {
            _FoundOutput = OutputRegex().IsMatch(line);
            return;
        }

        // For example, "Stream #0:0: Video: wrapped_avframe, yuv420p, 1920x1080 [SAR 1:1 DAR
        // 16:9]" gives Width 1920 and Height 1080, an aspect ratio of about 1.778.
        var match = DarRegex().Match(line);
        if (match.Success)
        {
            var width = Convert.ToInt32(match.Groups["Width"].Value, CultureInfo.InvariantCulture);
            var height = Convert.ToInt32(match.Groups["Height"].Value, CultureInfo.InvariantCulture);

            // A zero width or height skips the database, but the process is still cancelled once a
            // line matches.
            if (width != 0 && height != 0 && context.TryGetData<LensfunNodeData>(_NodeDataKey, out var nodeData))
            {

                var dbPath = EnsureDb((double)width / height, nodeData);

                context.AppendData(ArgumentModifierKey, new LensfunModifier(dbPath));
            }

            _Manager.Cancel();
        }
    }

    private string EnsureDb(double aspectRatio, LensfunNodeData node)
    {
        // DbPath is set only in ExecuteImpl when a Lensfun node exists, and the guard throws
        // otherwise. Each call creates the directory if missing and overwrites the file.
        Guard.IsNotNull(DbPath);

        Directory.CreateDirectory(Path.GetDirectoryName(DbPath)!);
        File.WriteAllText(DbPath, node.GetDbXml(aspectRatio));
        return DbPath;
    }

    [GeneratedRegex(@"Output\ \#\d+")]
    private static partial Regex OutputRegex();

    [GeneratedRegex(@"Stream.*Video.*,\ (?<Width>\d+)x(?<Height>\d+),?\ ")]
    private static partial Regex DarRegex();
}

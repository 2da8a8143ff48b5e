/*
 * Wraps a single frame of a source video as an image input node. The frame is rendered to a PNG
 * under the temp directory's "MapMarkers" folder, and that file's path becomes FilePath. Nodes
 * built through the public constructor listen for two messages: their own settings-update channel,
 * and add-node messages that name this node. Either one regenerates the image file. Description is
 * not stored on the node; it reads and writes the narrative text in NodeMetadata.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Services;
using Norderio.Ffmpeg.Models;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

public partial class MarkerInputNode : BaseFileInputNode, IHaveTimelineIndicatorColor, IHaveSourceNode
{
    public IIndex? Index { get; set; }

    [JsonProperty("description")]
    public string Description
    {
        // A missing narrative text reads as an empty string, never null.
        get => MetadataMixins.GetNarrativeReportText(NodeMetadata) ?? "";
        set => MetadataMixins.SetNarrativeReportText(NodeMetadata, value);
    }
    
    [JsonIgnore] public override ForceInputCodec ForceInputCodec { get; set; }
    public override string FilePath { get; set; } = null!;
    public override NodeDataTypes OutputTypes => NodeDataTypes.Image;
    [JsonIgnore] public override double? InputFrameRate { get; set; }
    /// <summary>
    /// The toolkit source generator creates the public TimelineIndicatorColor property with change
    /// notification from this field.
    /// </summary>
    [ObservableProperty, JsonProperty(nameof(TimelineIndicatorColor))]
    private Color? _TimelineIndicatorColor;

    [JsonProperty(nameof(SourceFile))] 
    public VideoFileInfo SourceFile { get; init; }
    
    [JsonProperty(nameof(SourceFrame))] 
    public Frame SourceFrame { get; set; }
    
    [JsonProperty(nameof(SourceId))] 
    public Guid SourceId { get; init; }

    public string? SourceFilePath => SourceFile?.SourceFilePath;

    [Obsolete("Use SourceFile & SourceFrame instead.")]
    [JsonProperty(PropertyName = "BitmapGenerationData")]
    public BitmapGenerationData? BitmapGenerationData { get; set; }

    /// <summary>
    /// Deserialized nodes pass a null messenger and register no message handlers here, so only the
    /// public constructor wires regeneration.
    /// </summary>
    [JsonConstructor]
    protected MarkerInputNode()
        : base(null) { }

    public MarkerInputNode(VideoFileInfo sourceFile, Frame sourceFrame, IMessenger? messenger = null)
        : base(messenger)
    {
        SourceFile = sourceFile;
        SourceFrame = sourceFrame;
        // The channel token holds this node, so only settings updates sent for this node arrive
        // here.
        Messenger.Register<MarkerInputNode, NodeSettingsUpdated, NodeSettingsUpdated.Channel>(this, new NodeSettingsUpdated.Channel { Node = this }, static (x, m) => x.OnSettingsUpdated(m));
        Messenger.Register<MarkerInputNode, AddNodeMessage>(this, static (x, m) => x.OnNodeAdded(m));
        NodeVersion = 1;
        // When the frame has no parsed timestamp, OriginalDateTime and FileDateTime keep their
        // inherited values.
        var t = SourceFrame.ParsedTimestamp?.Timestamp;
        if (t == null) return;
        var date = t.Value;
        OriginalDateTime = date;
        FileDateTime = date;
    }

    private async void OnNodeAdded(AddNodeMessage obj)
    {
        // Add-node messages are received for every node, so only the one naming this instance
        // triggers generation.
        if (this != obj.Node)
            return;

        await GenerateImageFile(CancellationToken.None).ConfigureAwait(false);
    }

    private async void OnSettingsUpdated(NodeSettingsUpdated message)
    {
        await GenerateImageFile(CancellationToken.None).ConfigureAwait(false);
    }

    protected override void OnMetadataUpdated(object sender, ReadOnlyMemory<string> e)
    {
        base.OnMetadataUpdated(sender, e);
        // Description is derived from metadata, so its binding must be refreshed whenever metadata
        // changes.
        OnPropertyChanged(nameof(Description));
    }

    protected override INodeData CreateData()
    {
        var data = new MarkerInputNodeData(
            this,
            Name,
            ForceInputCodec,
            InputFrameRate,
            OutputTypes,
            NodeMetadata,
            FilePath,
            OriginalFilePath ?? "",
            SourceFile.SourceFilePath,
            token => GenerateImageFile(token),
            SourceFile,
            State,
            NodeVersion,
            SourceFrame,
            PreviewImage)
        {
            AggregateInfo = AggregateInfo,
            FormatNotes = FormatNotes,
            IsUtcDateTime = IsUtcDateTime
        };

        return data;
    }

    [ExcludeFromCodeCoverage]
    internal async Task GenerateImageFile(CancellationToken token, ITempFileManager? tempFileManager = null, IBitmapService? bitmapService = null, FileInputNode? fileInputNode = null)
    {
        // Services not passed in by the caller are resolved from the locator.
        tempFileManager ??= Locator.GetRequiredService<ITempFileManager>();
        bitmapService ??= Locator.GetRequiredService<IBitmapService>();

        try
        {
            // IsActive stays true while the image is produced and is cleared in finally, even if
            // saving throws.
            IsActive = true;
            if (!string.IsNullOrEmpty(FilePath))
            {
                // Any previously generated image is deleted first, so FilePath may point at a
                // missing file until the new one exists.
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            
            // For example, Name "Pin 3" has no extension and becomes "Pin 3.png". A name whose
            // extension passes IsImageExtension is kept as is.
            var newFilename = string.IsNullOrWhiteSpace(Name) ? "MapMarker.png" : Name;
            var ext = System.IO.Path.GetExtension(newFilename);
            if (string.IsNullOrWhiteSpace(ext) || ext.IsImageExtension() is false)
            {
                newFilename += ".png";
            }
            
            // Splitting on invalid file-name characters and rejoining with "" removes those
            // characters.
            newFilename = string.Join("", newFilename.Split(System.IO.Path.GetInvalidFileNameChars()));
            newFilename = newFilename[..Math.Min(newFilename.Length, 160)];
            var tempDir = System.IO.Path.Combine(tempFileManager.GetTempDirectory(), "MapMarkers");
            Directory.CreateDirectory(tempDir);
            newFilename = PathHelper.GetNextAvailableFilename(tempDir, newFilename);
            var newFilePath = System.IO.Path.Combine(tempDir, newFilename);
            // SaveImageAsync runs only when nothing exists at the chosen path.
            if (!File.Exists(newFilePath))
            {
                await bitmapService.SaveImageAsync(SourceFile, SourceFrame, new FileInfo(newFilePath), fileInputNode, token).ConfigureAwait(false);
            }

            // FilePath changes only if a file actually exists after the save, otherwise the
            // previous value stays.
            if (File.Exists(newFilePath))
            {
                FilePath = newFilePath;
            }
        }
        finally
        {
            IsActive = false;
        }
    }
}

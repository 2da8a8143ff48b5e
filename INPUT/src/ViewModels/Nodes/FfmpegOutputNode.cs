/*
 * Defines the FFmpeg output node, which names itself from its output codec, reports whether audio
 * settings apply, and hands execution to an FfmpegExecutionProcessor built from its node data.
 * CreateData gathers the inherited encoding settings and this node's flags into one
 * FfmpegOutputNodeData. Two subclasses preset their encoding choices and position in the
 * constructor and use a fixed localized name.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes
{
  /// <summary>
  /// With opt-in serialization only members marked JsonProperty are stored, so CopyToFilePath is
  /// neither written to nor read from JSON.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  public class FfmpegOutputNode : OutputNode, ICanSendOutputToFileList, ICopyToFilePath
  {
    [JsonProperty(PropertyName = "SendOutputToFileListPane")]
    public bool SendOutputToFileListPane { get; set; }
    
    [JsonProperty(PropertyName = "MovflagsFastStart")]
    public bool MovFastStart { get; set; }
    
    public bool CopyToFilePath { get; set; }

    public FfmpegOutputNode(IDialogService dialogService, ILocalizer stringLocalizer,
      IOptionsMonitor<WorkflowOptions> settings) : base(dialogService, stringLocalizer, settings)
    {
      // New nodes send their output to the file list pane unless this is turned off.
      SendOutputToFileListPane = true;
    }

    public override string Name
    {
      get
      {
        // A codec whose description is null or empty falls back to the generic custom-output
        // label; otherwise the description is inserted into the localized format string.
        if (string.IsNullOrEmpty(OutputCodec.GetDescription()))
        {
          return _StringLocalizer.GetString(LocalizationKey.OutputNode_OutputToCustom_Text);
        }

        return _StringLocalizer.GetString(LocalizationKey.OutputNode_OutputTo_Format_Text,
          OutputCodec.GetDescription());
      }
    }

    public override ExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs)
    {
      // The cast relies on GetData yielding the object that CreateData below builds; the service
      // provider and logger come from the Locator.
      return new FfmpegExecutionProcessor(graphs, (FfmpegOutputNodeData)GetData(), Locator.GetRequiredService<IServiceProvider>(),
        Locator.GetRequiredService<ILogger<FfmpegExecutionProcessor>>());
    }

    public override bool HasVideoSettings() => true;

    /// <summary>
    /// Image codecs (Bmp, Jpeg, Png, Tif) have no audio settings; every other codec value,
    /// including any not listed, reports true.
    /// </summary>
    public override bool HasAudioSettings()
    {
      return OutputCodec switch
      {
        OutputCodec.Bmp => false,
        OutputCodec.Jpeg => false,
        OutputCodec.Png => false,
        OutputCodec.Tif => false,
        _ => true
      };
    }

    protected override INodeData CreateData()
    {
      return new FfmpegOutputNodeData(this, TranscodeVideo, OutputPath, Name, OutputCodec, Compression, PixelFormat,
        InputFrameRate,
        FrameRate, GopInterval, TranscodeAudio, HasVideoSettings(), IgnoreDeltaFrames, H264Preset,
        IsBestPerformance, CopyToFilePath, H264ForceEvenSize, SendOutputToFileListPane, SetMaxMuxCacheSize, MovFastStart);
    }
  }
  
    public class FfmpegOutputNodeSameAsInputMp4 : FfmpegOutputNode
    {
      public FfmpegOutputNodeSameAsInputMp4(IDialogService dialogService, ILocalizer stringLocalizer,
        IOptionsMonitor<WorkflowOptions> settings) : base(dialogService, stringLocalizer, settings)
      {
        // Lite preset that keeps codec, pixel format, video and audio as in the input, with a
        // desired location of (0, 200).
        IsLiteVersionNode = true;
        OutputCodec = OutputCodec.Mp4;
        PixelFormat = PixelFormat.SameAsInput;
        TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.SameAsInput;
        TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.SameAsInput;
        DesiredLocation = new Point(0, 200);
      }   
      
      public override string Name => _StringLocalizer.GetString(LocalizationKey.Node_FfmpegOutputNodeLiteSameAsInputMp4);
    }

    public class FfmpegOutputNodeLiteVisuallyLosslessMp4 : FfmpegOutputNode
    {
      public FfmpegOutputNodeLiteVisuallyLosslessMp4(IDialogService dialogService, ILocalizer stringLocalizer,
        IOptionsMonitor<WorkflowOptions> settings) : base(dialogService, stringLocalizer, settings)
      {
        // Lite preset that re-encodes to H.264 with AAC audio, compression 18 and the Fast preset,
        // located 100 units below the same-as-input preset.
        IsLiteVersionNode = true;
        OutputCodec = OutputCodec.Mp4;
        PixelFormat = PixelFormat.Yuv420P;
        TranscodeVideo = INPUT.Lib.NodeData.TranscodeVideo.H264;
        TranscodeAudio = INPUT.Lib.NodeData.TranscodeAudio.Aac;
        H264Preset = INPUT.Lib.NodeData.H264Preset.Fast;
        Compression = 18;
        DesiredLocation = new Point(0, 300);
      }   
      
      public override string Name => _StringLocalizer.GetString(LocalizationKey.Node_FfmpegOutputNodeLiteVisuallyLosslessNode);
    }
}

/*
 * Defines an output node that produces frame analysis rather than encoded media: it reports no
 * video or audio settings, supplies a lite-version warning for its dialog and packs the inherited
 * encoding fields into an FfprobeOutputNodeData.
 */
using INPUT.Interfaces;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;

using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Nodes
{
  [System.ComponentModel.Description("GenerateFrameAnalysis")]
  public class FfprobeOutputNode : OutputNode, INeedBaseInputNode
  {
    public FfprobeOutputNode(IDialogService dialogService, ILocalizer stringLocalizer,
      IOptionsMonitor<WorkflowOptions> settings) : base(
      dialogService, stringLocalizer, settings)
    {
      // The name is fixed once at construction from the localizer, so unlike FfmpegOutputNode it
      // does not follow codec changes.
      Name = stringLocalizer.GetString(LocalizationKey.OutputNode_FrameAnalysis_Text);
    }

    public override string Name { get; }

    protected override DialogData GetDialogData()
    {
      return new DialogData(LocalizationKeys.Node_FfprobeOutputNode_MetadataLiteWarning);
    }

    public override bool HasVideoSettings()
    {
      return false;
    }

    public override bool HasAudioSettings()
    {
      return false;
    }

    protected override INodeData CreateData()
    {
      // The three casts convert the inherited transcode and preset values to the nullable forms
      // passed to FfprobeOutputNodeData.
      return new FfprobeOutputNodeData(this, (INPUT.Lib.NodeData.TranscodeVideo?)TranscodeVideo, OutputPath, Name, OutputCodec, Compression, PixelFormat,
        InputFrameRate,
        FrameRate, GopInterval, (INPUT.Lib.NodeData.TranscodeAudio?)TranscodeAudio, HasVideoSettings(), IgnoreDeltaFrames, (INPUT.Lib.NodeData.H264Preset?)H264Preset,
        IsBestPerformance, H264ForceEvenSize, SetMaxMuxCacheSize);
    }
  }
}

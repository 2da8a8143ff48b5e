/*
 * Defines a workflow node that holds frame-extraction settings, edits them through a modal
 * settings dialog and packs them into an ExtractFramesNodeData when the base node asks for its
 * data. Both counts are nullable ints, so an unset count stays distinct from zero.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[Description("Extract Frames")]
[Localization(LocalizationKey.MiddleNode_ExtractFrames_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.ExtractFrames)]
public class ExtractFramesNode : BaseNode, IRequiresImageOutputNode
{
  [JsonProperty(PropertyName = "FrameType")]
  public SelectFrameType FrameType { get; set; }

  [JsonProperty(PropertyName = "MaximumFrames")]
  public int? MaximumFrames { get; set; }

  [JsonProperty(PropertyName = "EveryNthFrame")]
  public int? EveryNthFrame { get; set; }

  /// <summary>
  /// Passes the current settings plus the inherited OutputTypes into a new data object; note the
  /// argument order puts EveryNthFrame before MaximumFrames.
  /// </summary>
  protected override INodeData CreateData()
  {
    return new ExtractFramesNodeData(this,
      FrameType,
      EveryNthFrame,
      MaximumFrames,
      OutputTypes);
  }

  public override bool ShowSettings { get; } = true;

  protected override async Task OnShowSettings()
  {
    Locator.GetRequiredServices<IDialogService, ExtractFramesSettingsViewModel>(
      out var dialogService, out var viewModel);

    viewModel.Node = this;
    viewModel.FrameType = FrameType;
    // Interpolating a null int? yields an empty string, so an unset count appears as an empty
    // field, while 25 appears as "25".
    viewModel.MaximumFrames = $"{MaximumFrames}";
    viewModel.EveryNthFrame = $"{EveryNthFrame}";

    // Values are copied back only when the dialog reports acceptance; on cancel the node keeps its
    // prior settings.
    if (await dialogService.ShowDialog(viewModel).ConfigureAwait(false))
    {
      FrameType = viewModel.FrameType;
      // A cleared field resets the value to null; other text that does not parse leaves the
      // previous value in place.
      if (int.TryParse(viewModel.MaximumFrames, out var maximum))
      {
        MaximumFrames = maximum;
      }
      else if (string.IsNullOrWhiteSpace(viewModel.MaximumFrames))
      {
        MaximumFrames = null;
      }

      if (int.TryParse(viewModel.EveryNthFrame, out var every))
      {
        EveryNthFrame = every;
      }
      else if (string.IsNullOrWhiteSpace(viewModel.EveryNthFrame))
      {
        EveryNthFrame = null;
      }
    }
  }
}

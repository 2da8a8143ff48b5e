/*
 * Describes a rotate node that holds an angle plus horizontal and vertical flip flags. Each setter
 * goes through SetProperty, and every setting is marked as updating the preview image. CreateData
 * packs the three settings and the output types into a RotateNodeData.
 */
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Settings;
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Properties;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace INPUT.ViewModels.Nodes;

[Description("Rotate")]
[Localization(LocalizationKey.MiddleNode_Rotate_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Rotate)]
[Settings.ShowImagePreview]
public class RotateNode : BaseNode
{
    private double _RotateAngle;

    [Localization(LocalizationKey.MiddleNode_Rotate_RotateAngle_Text)]
    [JsonProperty(nameof(RotateAngle))]
    [Range(typeof(double), "-180", "180")]
    [SliderSettings(1, true)]
    [UpdatesPreviewImage]
    public double RotateAngle
    {
        get { return _RotateAngle; }
        set
        {
            // The Range attribute only describes the bounds, while this setter enforces them on
            // every assignment, including deserialized values. For example, 270 is stored as 180
            // and -200 as -180.
            if (value > 180)
            {
                value = 180;
            }
            else if (value < -180)
            {
                value = -180;
            }

            SetProperty(ref _RotateAngle, value);
        }
    }

    /// <summary>
    /// Backs HorizontalFlip despite its name.
    /// </summary>
    private bool _HorizontalFile;

    [Localization(LocalizationKey.MiddleNode_Rotate_HorizontalFlip_Text)]
    [UpdatesPreviewImage]
    [JsonProperty(nameof(HorizontalFlip))]
    public bool HorizontalFlip
    {
        get { return _HorizontalFile; }
        set { SetProperty(ref _HorizontalFile, value); }
    }

    private bool _VerticalFlip;

    [Localization(LocalizationKey.MiddleNode_Rotate_VerticalFlip_Text)]
    [UpdatesPreviewImage]
    [JsonProperty(nameof(VerticalFlip))]
    public bool VerticalFlip
    {
        get { return _VerticalFlip; }
        set { SetProperty(ref _VerticalFlip, value); }
    }

    protected override INodeData CreateData()
    {
        // RotateNodeData takes the flips before OutputTypes and the angle last, so keep this order
        // if the signature changes.
        return new RotateNodeData(this, HorizontalFlip, VerticalFlip, OutputTypes, RotateAngle);
    }

    public override bool ShowSettings => true;
}

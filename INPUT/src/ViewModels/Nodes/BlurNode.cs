/*
 * Graph node that blurs an image using a single radius setting. The radius is clamped to 0–120
 * when set, and it is truncated to an integer when passed to BlurNodeData.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.ViewModels.Settings;

namespace INPUT.ViewModels.Nodes;

[Description("Blur")]
[Localization(LocalizationKey.MiddleNode_Blur_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Node_Blur)]
[ShowImagePreview]
public class BlurNode : BaseNode
{
    private const int Max = 120;
    private const int Min = 0;

    private double _BlurRadius = 2.0;

    [Localization(LocalizationKey.MiddleNode_Blur_Blur_Text)]
    [JsonProperty(PropertyName = nameof(Blur))]
    [System.ComponentModel.DataAnnotations.Range(typeof(double), "0", "120")]
    [SliderSettings(1, true)]
    [UpdatesPreviewImage]
    public double Blur
    {
        get => _BlurRadius;
        set
        {
            // Out-of-range values are clamped, not rejected. For example, setting 150 stores 120
            // and setting -5 stores 0, so the Range attribute's bounds always hold.
            if(value > Max)
            {
                value = Max;
            }

            if(value < Min)
            {
                value = Min;
            }

            // SetProperty raises a change notification only when the clamped value differs from
            // the stored one.
            SetProperty(ref _BlurRadius, value);
        }
    }

    public override bool ShowSettings { get; } = true;

    protected override INodeData CreateData()
        => new BlurNodeData((int)Blur, this);
}

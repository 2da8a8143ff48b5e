/*
 * Defines an image node whose single persisted setting is a Range, which defaults to 0–255. The
 * range is checked by LevelsRangeValidationAttribute and passed, with OutputTypes, into the node's
 * data. The attribute maps a value to one error message, or to success, by testing a series of
 * cases in order.
 */
using System;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel;
using INPUT.ViewModels.Settings;
using INPUT.Lib.ComponentModel;
using INPUT.Localization;
using INPUT.Lib.Common.Licensing;
using Range = INPUT.Lib.Settings.Range;

namespace INPUT.ViewModels.Nodes;

[Description("Levels Adjustment")]
[Localization.Localization(Properties.LocalizationKey.MiddleNode_LevelsAdjustment_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.LevelsAdjustmentNode)]
[ShowImagePreview]
public class LevelsAdjustmentNode : BaseNode
{
    protected override INodeData CreateData() => new LevelsAdjustmentNodeData(this, Range, OutputTypes);

    [Localization.Localization(Properties.LocalizationKey.MiddleNode_LevelsAdjustment_Range_Text)]
    [JsonProperty(PropertyName = nameof(Range))]
    [LevelsRangeValidation]
    [UpdatesPreviewImage]
    public Range Range { get; set; } = new(0, 255);

    public override bool ShowSettings { get; } = true;
}

public class LevelsRangeValidationAttribute : ValidationAttribute
{
    /// <summary>
    /// These bounds default to 0 and 255. Because the usage on Range sets neither, it gets exactly
    /// those limits.
    /// </summary>
    public double Minimum { get; init; }
    public double Maximum { get; init; } = 255;

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // The first matching case wins. A non-Range value also becomes null through "as" and gets
        // the null message. Min 10, Max 10.5 is inside the bounds but fails the at-least-1 gap
        // check. Min 200, Max 100 reaches the last check. Min 5, Max 4.5 is caught by the gap
        // check before the order check.
        string? errorMessage = (value as Range) switch
        {
            null => Properties.Resources.LevelsRangeValidationAttribute_IsValid_Range_object_cannot_be_null,
            Range range when range.Min < Minimum || range.Max > Maximum => $"{Properties.Resources.LevelsRangeValidationAttribute_Range_object_must_be_within_the_values__0____1_} ({Minimum}, {Maximum})",
            Range range when Math.Abs(range.Max - range.Min) < 1 => Properties.Resources.LevelsRangeValidationAttribute_Difference_between_Max_and_Min_should_be_at_least_1,
            Range range when range.Min > range.Max => Properties.Resources.LevelsRangeValidationAttribute_Minimum_cannot_be_larger_than_Maximum,
            _ => null,
        };
        if (errorMessage is not null)
        {
            return new ValidationResult(errorMessage);
        }
        // Success is returned only when every case falls through to the default arm.
        return ValidationResult.Success;
    }
}

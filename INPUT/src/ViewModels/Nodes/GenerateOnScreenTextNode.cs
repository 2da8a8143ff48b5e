/*
 * Configures an on-screen text overlay node. It holds label options, lets the user edit them
 * through a dialog, and turns them into node data for processing. The font file path is resolved
 * from the system fonts folder each time data is created, so a family that is not mapped or a file
 * that is missing gives a null path.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Models.Drawing;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Settings;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using INPUT.Common.Telemetry;
using Microsoft.Extensions.Options;
using INPUT.Properties;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Nodes;

[Description("Generate On-Screen Text")]
[Localization(LocalizationKey.MiddleNode_OnScreenText_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.OnScreenText)]
[ShowImagePreview()]
public class GenerateOnScreenTextNode : BaseNode
{
    /// <summary>
    /// Returns the first mapped file that exists in the system fonts folder, or null. For example,
    /// "Tahoma" gives Fonts\tahoma.ttf only if that file is present.
    /// </summary>
    public static string GetFontFilePath(LabelOptions options)
    {
        var fontFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
        return GetFamilyFiles(options.FontName)
            .Where(x => x != null)
            .Select(x => Path.Combine(fontFolder, x!))
            .FirstOrDefault(File.Exists);
    }

    internal static IEnumerable<string> GetFamilyFiles(string familyName)
    {
        // Yields exactly one entry, which is null for any family not listed; the caller filters
        // nulls out.
        yield return familyName switch
        {
            "Courier New" => "cour.ttf",
            "Sagoe UI" => "seguisb.ttf",
            "Sagoe UI Bold" => "seguibl.ttf",
            "Sagoe UI Semibold" => "seguisb.ttf",
            "Tahoma" => "tahoma.ttf",
            "Times New Roman" => "times.ttf",
            "Times New Roman Bold" => "timesbd.ttf",
            "Times New Roman Italic" => "timesi.ttf",
            _ => null,
        };
    }

    /// <summary>
    /// The int casts truncate position and size, so an X of 10.7 becomes 10. The frame counting
    /// mode is read from current settings on each call.
    /// </summary>
    protected override INodeData CreateData() => new GenerateOnScreenTextNodeData(this, GetFontFilePath(LabelOptions), LabelOptions.Text, LabelOptions.FontSize, LabelOptions.Foreground.ToInputColor(), LabelOptions.Background.ToInputColor(), (int)LabelOptions.Position.X, (int)LabelOptions.Position.Y, (int)LabelOptions.Width, (int)LabelOptions.Height, LabelOptions.ShapeOpacity, OutputTypes, null)
    {
        CountFramesFromZero = Lib.Locator.GetRequiredService<IOptionsMonitor<GeneralAppSettings>>().CurrentValue.CountFramesFromZero
    };

    [JsonProperty(PropertyName = "OnScreenText")] public LabelOptions LabelOptions { get; set; } = new LabelOptions();
    public override bool ShowSettings { get; } = true;

    protected override async Task OnShowSettings()
    {
        Lib.Locator.GetRequiredServices<ITelemetry, IDialogService, OnScreenTextDialogViewModel>(out var telemetry, out var dialogService, out var dialogViewModel);
        telemetry.TrackPageView(nameof(OnScreenTextDialogViewModel));
        // The dialog edits a copy, so cancelling leaves this node's options untouched.
        dialogViewModel.LabelOptions = LabelOptions.Clone();
        dialogViewModel.Node = this;

        if ((await dialogService.ShowDialog(dialogViewModel).ConfigureAwait(false)) is false)
        {
            return;
        }

        // Copied again so the node never shares an instance with the dialog view model.
        LabelOptions = dialogViewModel.LabelOptions.Clone();
    }
}

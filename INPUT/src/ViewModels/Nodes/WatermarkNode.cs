/*
 * Configures a watermark overlay from an image path, an opacity and an alignment. Each new node
 * starts from the last watermark settings, read through an options monitor. CreateData copies the
 * node's current values into a WatermarkNodeData.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using static INPUT.Lib.Locator;
using INPUT.Lib.Messages;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.ViewModels.Settings;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

[Description("Watermark")]
[Localization(LocalizationKey.MiddleNode_Watermark_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Watermark)]
[ShowImagePreview]
public class WatermarkNode : BaseNode
{
    /// <summary>
    /// Holds the remembered watermark choices; when nothing is saved, the path is null, alpha is 1
    /// and alignment is bottom centre.
    /// </summary>
    public class LastWatermarkSettings
    {
        public const string SectionKey = "Watermark";
        public string? FilePath { get; set; }
        public double Alpha { get; set; } = 1;
        public SubtitleAlignment Alignment { get; set; } = SubtitleAlignment.BottomCenter;
    }

    public override bool ShowSettings { get; } = true;
    public string? Watermark { get; set; }
    public double Alpha { get; set; }
    public SubtitleAlignment Alignment { get; set; }

    public WatermarkNode(IMessenger messenger, IOptionsMonitor<LastWatermarkSettings> options)
        : base(messenger)
    {
        // CurrentValue is read only once here, so later changes to the options do not reach a node
        // that already exists.
        var lastSettings = options.CurrentValue;
        Watermark = lastSettings.FilePath;
        Alpha = lastSettings.Alpha;
        Alignment = lastSettings.Alignment;
    }

    protected override INodeData CreateData()
    {
        // Alpha is passed on as stored; nothing here limits its range.
        return new WatermarkNodeData(this)
        {
            Watermark = Watermark,
            Alpha = Alpha,
            Alignment = Alignment
        };
    }
}

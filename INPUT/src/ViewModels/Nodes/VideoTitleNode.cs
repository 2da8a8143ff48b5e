/*
 * Configures a text title for the video: its text, font, colours, screen position, duration, fades
 * and whether it is placed before. Only members marked with JsonProperty are saved. CreateData
 * copies the current settings into a VideoTitleNodeData.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using static INPUT.Lib.Locator;
using INPUT.Lib.Messages;
using INPUT.Lib.Models.Drawing;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using Newtonsoft.Json;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
[Description("Insert Titles")]
[Localization(LocalizationKey.MiddleNode_VideoTitles_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Titles)]
public class VideoTitleNode : BaseNode
{
    public override bool ShowSettings => true;

    private const string DefaultFontName = "Bahnschrift";

    /// <summary>
    /// Text and font name live in nullable fields so that the public properties can supply defaults
    /// when nothing was set or loaded; this field is stored under the JSON key "Text".
    /// </summary>
    [JsonProperty("Text")]
    private string? _Text;

    [JsonProperty(nameof(FontName))]
    private string? _FontName;

    /// <summary>
    /// Assigning null makes the font fall back to Bahnschrift again.
    /// </summary>
    public string FontName { get => _FontName ?? DefaultFontName; set => _FontName = value; }
    public string Text { get => _Text ?? string.Empty; set => _Text = value; }
    /// <summary>
    /// A new node starts placed before, with no fades, a 3 second duration, size 14, white on
    /// black, at bottom centre.
    /// </summary>
    [JsonProperty(nameof(IsPlacedBefore))] public bool IsPlacedBefore { get; set; } = true;
    [JsonProperty(nameof(FadeIn))] public bool FadeIn { get; set; }
    [JsonProperty(nameof(FadeOut))] public bool FadeOut { get; set; }
    [JsonProperty(nameof(Duration))] public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
    [JsonProperty(nameof(FontSize))] public int FontSize { get; set; } = 14;
    [JsonProperty(nameof(Foreground))] public Color Foreground { get; set; } = Color.White;
    [JsonProperty(nameof(Background))] public Color Background { get; set; } = Color.Black;
    [JsonProperty(nameof(Position))] public SubtitleAlignment Position { get; set; } = SubtitleAlignment.BottomCenter;

    public VideoTitleNode(IMessenger messenger)
        : base(messenger)
    {
    }

    protected override INodeData CreateData()
    {
        // The values are read through the properties, so a null text arrives as empty and a null
        // font name as the default.
        return new VideoTitleNodeData(this)
        {
            IsPlacedBefore = IsPlacedBefore,
            Duration = Duration,
            FontName = FontName,
            FontSize = FontSize,
            Foreground = Foreground,
            Background = Background,
            Text = Text,
            Position = Position,
            FadeIn = FadeIn,
            FadeOut = FadeOut,
        };
    }
}

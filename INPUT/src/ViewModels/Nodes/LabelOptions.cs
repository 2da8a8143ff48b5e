/*
 * Holds a node label's appearance (text, font, colours, opacity, size, position) as
 * toolkit-generated properties that raise change notifications, plus a plain list of text lines.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Nodes;

public sealed partial class LabelOptions : ObservableObject
{
    public const int InitialOffset = 30;
                    /// <summary>
                    /// Lines has no setter, so its contents are replaced in place; a null argument
                    /// leaves it cleared before AddRange throws.
                    /// </summary>
                    public void SetLines(List<string> lines)
                {
                    Lines.Clear();
                    Lines.AddRange(lines);
                }
            
    /// <summary>
    /// The copy is shallow, so the clone shares this Lines list and SetLines on either changes
    /// both.
    /// </summary>
    public LabelOptions Clone() => (LabelOptions)MemberwiseClone();
    [ObservableProperty]
    public partial string Text { get; set; } = string.Empty;

public List<string> Lines { get; } = [];
[ObservableProperty]
    public partial int FontSize { get; set; } = 20;

    [ObservableProperty]
    public partial Color Foreground { get; set; } = Colors.White;
    [ObservableProperty]
    public partial Color Background { get; set; } = Colors.Black;
    /// <summary>
    /// Starts at (30, 30).
    /// </summary>
    [ObservableProperty]
    public partial Point Position { get; set; } = new(InitialOffset, InitialOffset);
    [ObservableProperty]
    public partial double ShapeOpacity { get; set; } = 1.0;

    [ObservableProperty]
    public partial double Width { get; set; } = 250;

    [ObservableProperty]
    public partial double Height { get; set; } = 35;
    [ObservableProperty]
    public partial string FontName { get; set; } = "Segoe UI";

}

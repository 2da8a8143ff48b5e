/*
 * Builds a resource dictionary, fills its shared font collection view with those families from a
 * fixed name list that resolve here, and exposes static commands that each insert one placeholder
 * string into the TokenizedSuggestionTextBox given as the command parameter. Every command routes
 * through InsertPlaceholder.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using INPUT.Controls;
using INPUT.Lib.NodeData;
using ParameterlessCommand = CommunityToolkit.Mvvm.Input.RelayCommand<INPUT.Controls.TokenizedSuggestionTextBox>;

namespace INPUT.Views.Dialogs.OnScreenText;

public partial class Templates : ResourceDictionary
{
    public Templates()
    {
        this.InitializeComponent();

        // InitializeComponent must run first so this keyed resource is already loaded.
        var systemFonts = (System.Windows.Data.CollectionViewSource)this[AttachedMembers.TextArea.CommonSystemFontNames]!;
        var candidateFamilyNames = new[] { "Arial", "Verdana", "Consolas", "Trebuchet MS", "Times New Roman", "Calibri", "Cambria", "Georgia" };
        systemFonts.Source = candidateFamilyNames
            .Select<string, System.Windows.Media.FontFamily?>(x =>
            {
                var fontFamily = new System.Windows.Media.FontFamily(x);
                // A family is kept only when one of its family names equals the requested name,
                // ignoring case; a null or non-matching name set yields null, which OfType then
                // drops.
                if (fontFamily.FamilyNames.Values?.Contains(x, StringComparer.OrdinalIgnoreCase) != true)
                    return null;
                
                return fontFamily;
            })
            .OfType<System.Windows.Media.FontFamily>()
            .ToList();
    }

    public static ICommand InsertTimestampCommand { get; }
        = new ParameterlessCommand(tb => InsertPlaceholder(tb, GenerateOnScreenTextNodeData.TimeStampUserString));

    public static ICommand InsertFrameNumberCommand { get; }
        = new ParameterlessCommand(tb => InsertPlaceholder(tb, GenerateOnScreenTextNodeData.FrameNumberUserString));

    public static ICommand InsertCounterCommand { get; }
        = new ParameterlessCommand(tb => InsertPlaceholder(tb, GenerateOnScreenTextNodeData.CounterUserString));

    public static ICommand InsertPictureTypeCommand { get; }
        = new ParameterlessCommand(tb => InsertPlaceholder(tb, GenerateOnScreenTextNodeData.PictureTypeUserString));

    public static ICommand InsertRunningTimeCommand { get; }
        = new ParameterlessCommand(tb => InsertPlaceholder(tb, GenerateOnScreenTextNodeData.RunningTimeUserString));

    /// <summary>
    /// A null command parameter is ignored, so a command fired without a bound text box does
    /// nothing.
    /// </summary>
    private static void InsertPlaceholder(TokenizedSuggestionTextBox textBox, string value)
    {
        if (textBox is not null)
            textBox.InsertText(value);
    }
}

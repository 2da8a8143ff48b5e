/*
 * Builds an observable node preview from three bound values: a node, a flag, and a shape
 * selection. Convert returns UnsetValue unless the values match exactly that form and the
 * selection holds one text shape. For an on-screen-text node, it first copies the label options
 * from the text shape's dialog view model and sets their height from the rendered shape. It then
 * chooses the node or its first ancestor, as the single-value converter does. The returned Preview
 * loads its image asynchronously and notifies bindings when Image is set.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Views.Dialogs.Nodes
{
    /// <summary>
    ///     IValue:
    ///     <list type="bullet">
    ///         <item>
    ///             <see cref="INode " />
    ///             (self; onscreentext) and
    ///         </item>
    ///         <item>
    ///             <see cref="bool" />
    ///             (sniffing) and
    ///         </item>
    ///         <item>
    ///             <see cref="ShapeCollection" />
    ///             (selection; text of onscreentext)
    ///         </item>
    ///     </list>
    ///     Return: <see cref="NodePreviewMultiConverter.Preview" />
    /// </summary>
    public partial class NodePreviewMultiConverter : MarkupMultiValueConverter
    {
        private partial class Preview : ObservableObject
        {
            public Preview(INode node)
            {
                Load (node);
            }

            [ObservableProperty]
            private ImageSource? _Image;

            private async void Load(INode node)
            {
                // The logger uses NodePreviewConverter as its category, the same as the
                // single-value converter's preview.
                Locator.GetRequiredServices<IBitmapService, ILogger<NodePreviewConverter>> (out var bitmaps, out var logger);
                try
                {
                    Image = await bitmaps.GetPreviewForNode (node);
                }
                catch(Exception exception)
                {
                    logger.LogError(exception, "Failed to update node preview");
                }
            }
        }

        public bool IncludeLeaf
        {
            get;
            init;
        } = true;

        public override object Convert(object?[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // The list pattern requires exactly three values, and "not false" lets true or any
            // non-bool value through, so only an explicit false blocks the preview. LINQ's
            // SingleOrDefault throws if the collection holds more than one shape.
            if (values is not [
                    INode node,
                    not false,
                    ShapeCollection shapeCollection]
                || shapeCollection.SingleOrDefault() is not (RadDiagramTextShape textShape))
            {
                return DependencyProperty.UnsetValue;
            }

            // Take LabelOptions height from the textShape (the overlay screen text preview) and insert it into values[0] (node)
            if (node is GenerateOnScreenTextNode nodeGenText && textShape.DataContext is OnScreenTextDialogViewModel viewModelText)
            {
                nodeGenText.LabelOptions = viewModelText.LabelOptions;

                if (nodeGenText.LabelOptions is { } options)
                {
                    // ActualHeight is the shape's rendered height, which WPF reports as zero
                    // before the shape has been laid out.
                    options.Height = textShape.ActualHeight;
                }
            }

            // Runs after the label options are updated, so the preview loads with the new height.
            return (IncludeLeaf ? node : node.GetAllAncestorNodes ().FirstOrDefault()) is not { } target
                ? DependencyProperty.UnsetValue
                : new Preview (target);
        }
    }
}

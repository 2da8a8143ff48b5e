/*
 * Turns a bound node into an observable preview object for WPF bindings. Convert picks either the
 * node itself or, when IncludeLeaf is false, the first node from GetAllAncestorNodes. It returns
 * UnsetValue when the input is not an INode or no target exists. The returned Preview starts
 * loading its image in its constructor and raises change notification on Image once the bitmap
 * service answers, so the binding updates later.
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
    ///     IValue: <see cref="INode" />
    ///     Return: <see cref="NodePreviewConverter.Preview" />
    /// </summary>
    public partial class NodePreviewConverter : MarkupValueConverter
    {
        private partial class Preview : ObservableObject
        {
            public Preview(INode node)
            {
                Load (node);
            }

            [ObservableProperty]
            private ImageSource? _Image;

            /// <summary>
            /// Because this is async void, the constructor returns at once and Image stays null
            /// until the await completes; a failure is logged instead of reaching the binding.
            /// </summary>
            private async void Load(INode node)
            {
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

        /// <summary>
        /// Defaults to true and is init-only, so it can only be set when the converter is created.
        /// </summary>
        public bool IncludeLeaf
        {
            get;
            init;
        } = true;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is not INode node
                ? DependencyProperty.UnsetValue
                : (IncludeLeaf ? node : node.GetAllAncestorNodes ().FirstOrDefault()) is not { } target
                    ? DependencyProperty.UnsetValue
                    : new Preview (target);
        }
    }
}

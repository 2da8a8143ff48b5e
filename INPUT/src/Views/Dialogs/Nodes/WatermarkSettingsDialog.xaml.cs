/*
 * Defers the transparency slider's source updates until a drag ends, and builds a live watermark
 * preview by adding a watermark node to an execution graph found through the edited node's
 * ancestors. The converter turns a node, an image path, an alpha value and an alignment into a
 * Preview object, whose Image is filled in asynchronously once the bitmap service renders the
 * graph.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using INPUT.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;

using Norderio.Ffmpeg.Filters;

using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Dialogs.Nodes;

public partial class WatermarkSettingsDialog
{
    private void TransparencySlider_ValueChanged(
        object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // While the thumb is being dragged the slider holds mouse capture, so the source update
        // waits for LostMouseCapture; keyboard and programmatic changes are pushed at once.
        if (TransparencySlider.IsMouseCaptureWithin)
        {
            return;
        }
        
        var binding = TransparencySlider.GetBindingExpression(Slider.ValueProperty);
        if (binding is null)
        {
            return;
        }

        binding.UpdateSource();
    }
    
    private void TransparencySlider_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
    {
        // Runs when a drag ends and commits the final value once.
        var binding = TransparencySlider.GetBindingExpression(Slider.ValueProperty);
        if (binding is null)
        {
            return;
        }

        binding.UpdateSource();
    }
    
    private partial class Preview : ObservableObject
    {
        [ObservableProperty]
        private ImageSource? _Image;

        public Preview(ExecutionGraph graph)
        {
            // Load is started without being awaited, so Image stays null until the bitmap arrives,
            // and the generated property then raises change notification.
            Load(graph);
        }

        private async Task Load(ExecutionGraph graph)
        {
            Locator.GetRequiredServices<IBitmapService, ILogger<Preview>>(out var bitmapService, out var logger);

            try
            {
                Image = await bitmapService.GetPreviewForExecutionGraph(graph);
            }
            catch (Exception exception)
            {
                // A failure is only logged, and Image stays null.
                logger.LogError(exception, "Polling from the execution graph failed");
            }
        }
    }

    private class WatermarkPreviewConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            // Any missing or wrongly typed value, or a path that does not point to an existing
            // file, gives UnsetValue, so no preview is shown.
            if (values is not [INode node, string path, double alpha, SubtitleAlignment alignment] || !File.Exists(path))
            {
                return DependencyProperty.UnsetValue;
            }

            // Only the first execution graph of the first ancestor is used.
            if (node.GetAllAncestorNodes().FirstOrDefault()?.GetExecutionGraphs().FirstOrDefault() is not {} graph)
            {
                return DependencyProperty.UnsetValue;
            }

            if (graph.FirstOrDefault() is not {} data)
            {
                return DependencyProperty.UnsetValue;
            }

            WatermarkNodeData watermarkNodeData = new(node)
            {
                Watermark = path,
                Alpha = alpha,
                Alignment = alignment
            };

            // The graph's first item is connected to the new node, so the watermark is applied on
            // top of that data.
            graph.Add(watermarkNodeData);
            graph.Connect(data, watermarkNodeData);

            return new Preview(graph);
        }
    }
}

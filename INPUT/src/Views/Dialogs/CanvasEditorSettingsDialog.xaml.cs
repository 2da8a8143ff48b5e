/*
 * Code-behind for a canvas settings dialog: on first load it fits the zoom box to its content,
 * drag thumbs resize the canvas, and padding slider changes rescale image inputs. A nested
 * multi-value converter turns the bound settings into a preview. It takes the node's first
 * execution graph and swaps that graph's first leaf item for canvas data built from the bound
 * values. It then returns an observable object whose image a bitmap service fills asynchronously,
 * logging any failure.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Xceed.Wpf.Toolkit.Zoombox;
using Color = Norderio.Ffmpeg.Models.Color;
using Point = Norderio.Ffmpeg.Models.Point;
using Size = Norderio.Ffmpeg.Models.Size;

namespace INPUT.Views.Dialogs;

internal partial class CanvasEditorSettingsDialog : UserControl
{
    public CanvasEditorSettingsDialog()
    {
        // Registered before InitializeComponent so markup that refers to this key can find it
        // while the tree is built.
        Resources[nameof(CanvasNodePreviewConverter)] = new CanvasNodePreviewConverter();

        InitializeComponent();
        ZoomDropDown.Target = Zoombox;
        Loaded += OnLoaded;

        void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Loaded can fire again when the control re-enters the tree, so unsubscribing keeps
            // the fit and the slider hookup to the first load.
            Loaded -= OnLoaded;
            // Hooked here rather than earlier, so slider value changes made before the control
            // loads never reach the handler.
            PaddingSlider.ValueChanged += Slider_ValueChanged;

            try
            {
                // Animation is off so the fit applies at once; the finally block turns it back on
                // even if FitToBounds throws.
                Zoombox.IsAnimated = false;
                Zoombox.FitToBounds();
            }
            finally
            {
                Zoombox.IsAnimated = true;
            }
        }
    }

    private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // The command runs only when at least one input has an image; with no images the slider
        // change does nothing.
        if (DataContext is CanvasEditorSettingsViewModel viewModel && viewModel.Inputs.Any(x => x.Image is not null))
            viewModel.ScaleImageInputsCommand.Execute(null);
    }

    private void CanvasResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        // The thumb's alignment tells which edge or corner it sits on.
        if (sender is not Thumb { HorizontalAlignment: var horizontalAlignment, VerticalAlignment: var verticalAlignment } thumb)
            return;

        // For example, the bottom-edge thumb (Stretch, Bottom) dragged 12 down gives (0, 12), so
        // only the height changes.
        var (horizontalChange, verticalChange) = (horizontalAlignment, verticalAlignment) switch
        {
            (HorizontalAlignment.Right, VerticalAlignment.Bottom) => (e.HorizontalChange, e.VerticalChange),
            (HorizontalAlignment.Stretch, VerticalAlignment.Bottom) => (0d, e.VerticalChange),
            (HorizontalAlignment.Right, VerticalAlignment.Stretch) => (e.HorizontalChange, 0d),
            _ => (0d, 0d)
        };

        // New size is actual size plus change, floored at the minimum and rounded: 300 + 12.6
        // gives 313, while 300 - 500 with MinWidth 100 gives 100.
        MainCanvas.SetCurrentValue(WidthProperty, Math.Round(Math.Max(MainCanvas.MinWidth, MainCanvas.ActualWidth + horizontalChange)));
        MainCanvas.SetCurrentValue(HeightProperty, Math.Round(Math.Max(MainCanvas.MinHeight, MainCanvas.ActualHeight + verticalChange)));
    }

    internal partial class CanvasNodePreviewConverter : MarkupMultiValueConverter
    {
        private Preview? _Cached;

        public override object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The list pattern needs exactly ten values of these types in this order; any
            // mismatch, or canExecute false, returns UnsetValue so the binding falls back.
            if (values is not
                    [CanvasEditorNode node,
                        bool alignInputs,
                        string padding,
                        string horizontalPadding,
                        string verticalPadding,
                        System.Windows.Media.Color background,
                        bool holdGapFrames,
                        IReadOnlyList<InputVideoViewModel> inputs,
                        bool scaleInputs,
                        bool canExecute
                    ]
                || !canExecute)
            {
                return DependencyProperty.UnsetValue;
            }

            var graph =
                node.GetExecutionGraphs()
                    .FirstOrDefault();

            if (graph is null || graph.GetLeafItems().FirstOrDefault() is not { } canvas)
                return DependencyProperty.UnsetValue;

            if (!canExecute)
                return DependencyProperty.UnsetValue;

            // The WPF color is passed as B, G, R, A, the text colour is fixed black, and the file
            // list comes from the leaf only when it is OrderedConsumingNodeData, otherwise it is
            // empty.
            var data = new CanvasEditorNodeData(null,
                new FfmpegSize(verticalPadding, horizontalPadding), new Color(background.B, background.G, background.R, background.A),
                node.CanvasText, Color.Black, node.CanvasTextFontSize, node.CanvasTextPosition
                    is { } pos
                    ? new Point(pos.X, pos.Y)
                    : null, node.OutputTypes, (canvas as OrderedConsumingNodeData)?.FileList ?? [])
            {
                // Each input's position and size are copied, and OrderedInputIndexes keeps every
                // input's NodePathIndex in list order.
                CanvasPadding = padding, InputData = inputs
                    .Select(x => new CanvasEditorInputData(x)
                    {
                        Location = new Point(x.X, x.Y), Size = new Size(x.Width, x.Height)
                    })
                    .ToList(),
                OrderedInputIndexes = inputs.Select(x => x.NodePathIndex).ToList(),
                HoldGapFrames = holdGapFrames,
                AlignInputs = alignInputs,
                ScaleInputs = scaleInputs
            };

            // The preview then renders the dialog's current values instead of the leaf item the
            // node's graph held.
            graph.Replace(canvas, data);

            var preview = new Preview(graph);
            _Cached = canExecute ? null : preview;

            return preview;
        }

        private partial class Preview : ObservableObject
        {
            /// <summary>
            /// The generated Image property raises change notification, so the bound view updates
            /// when loading finishes.
            /// </summary>
            [ObservableProperty] private System.Windows.Media.ImageSource? _Image;

            public Preview(ExecutionGraph graph)
            {
                // Load is started but not awaited, so the constructor returns with Image null
                // until the task completes.
                Load(graph);
            }

            private async Task Load(ExecutionGraph graph)
            {
                Locator.GetRequiredServices<IBitmapService, ILogger<CanvasNodePreviewConverter>>(out var bitmapService, out var logger);
                try
                {
                    Image = await bitmapService.GetPreviewForExecutionGraph(graph);
                }
                catch (Exception e)
                {
                    // On failure the error is logged and Image stays null.
                    logger.LogError(e, "Error while creating preview for {Type}", typeof(CanvasEditorNode).Name);
                }
            }
        }
    }
}

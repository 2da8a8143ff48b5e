/*
 * Code-behind for a lens-correction settings dialog that shows a zoomable preview image, keeps the
 * zoom area fitted to that image, and hands the image's on-screen size to a button. The nested
 * preview converter takes a node, crop factor, scale, k1, k2 and a preview flag. It locates the
 * execution graph the node belongs to and, while the flag is on, appends and connects a correction
 * step before rendering. It returns an object whose Image arrives asynchronously from the bitmap
 * service. Decimal-separator keystrokes in text boxes are filtered so a number keeps a single
 * separator.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views.Dialogs.Nodes;

public partial class LensfunSettingsDialog : UserControl
{
    public LensfunSettingsDialog()
    {
        // Registered before InitializeComponent so that resource lookups made while the XAML is
        // loaded can find the converter.
        Resources[""] = new NodePreviewConverter();

        Loaded += LensCorrectionSettingsDialog_Loaded;

        InitializeComponent();

        // Placed after InitializeComponent because the named elements only exist once the XAML has
        // loaded.
        ZoomDropDown.Target = Zoombox;
    }

    /// <summary>
    /// The complete-line button's parameter is bound once the preview image exists.
    /// </summary>
    private void LensCorrectionSettingsDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing keeps the binding from being set again if Loaded fires a second time, such
        // as when the control is re-added to the visual tree.
        Loaded -= LensCorrectionSettingsDialog_Loaded;
        BindCompleteLineParameter();
    }

    private void BindCompleteLineParameter()
    {
        // The parameter is recomputed whenever the preview image's rendered width or height
        // changes.
        CompleteLineButton.SetBinding(ButtonBase.CommandParameterProperty, new MultiBinding
        {
            Converter = new CompleteLineParameterConverter(),
            Bindings =
            {
                new Binding
                {
                    Source      = PreviewImage,
                    Path        = new PropertyPath(ActualWidthProperty)
                },

                new Binding
                {
                    Source      = PreviewImage,
                    Path        = new PropertyPath(ActualHeightProperty)
                }
            }
        });
    }

    private void PreviewImage_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Animation is turned off so the fit happens at once, and the finally block restores it
        // even if FitToBounds throws.
        try
        {
            Zoombox.IsAnimated = false;
            Zoombox.FitToBounds();
        }
        finally
        {
            Zoombox.IsAnimated = true;
        }

        // The minimum size only ever grows, so the zoom area never shrinks below the largest size
        // it has reached.
        if (Zoombox.ActualWidth > Zoombox.MinWidth)
        {
            Zoombox.MinWidth = Zoombox.ActualWidth;
        }

        if (Zoombox.ActualHeight > Zoombox.MinHeight)
        {
            Zoombox.MinHeight = Zoombox.ActualHeight;
        }
    }

    /// <summary>
    /// Typing the decimal separator without a selection moves the caret past it instead of inserting another one.
    /// </summary>
    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e, nameof(e));

        string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        // ignore duplicate separators
        if (e.Text == separator)
        {
            // With a selection, the typed separator replaces the selected text, so it is let
            // through. The caret moves by the separator's length from wherever it is, so it only
            // lands past the separator when it sits just before it: in "1.5" a caret at 1 moves to
            // 2.
            if (e.OriginalSource is TextBox textBox && textBox.SelectionLength == 0
                && textBox.Text.Contains(separator, StringComparison.Ordinal))
            {
                e.Handled = true;

                // jump over the existing separator
                textBox.SelectionStart += separator.Length;
            }
        }

        base.OnPreviewTextInput(e);
    }

    private partial class NodePreviewConverter : MarkupMultiValueConverter
    {
        /// <summary>
        /// Holds the last result built with preview off, so later calls with preview still off can
        /// leave the shown image alone.
        /// </summary>
        private Preview _Cached;

        public override object Convert(object[] values, Type targetTypes, object parameter, CultureInfo culture)
        {
            // The six values must arrive in exactly this order and type, or the target gets no
            // value from this binding.
            if ((values?.Length != 6)
                || values[0] is not LensfunNode node
                || values[1] is not double cropFactor
                || values[2] is not double scale
                || values[3] is not double k1
                || values[4] is not double k2
                || values[5] is not bool preview)
            {
                return DependencyProperty.UnsetValue;
            }

            if (!preview && _Cached is not null)
            {
                return Binding.DoNothing;
            }

            // Workflow that this node is a part of.
            ExecutionGraph graph = node.GetAllAncestorNodes().FirstOrDefault()?.GetExecutionGraphs().FirstOrDefault();

            // Rendering starts from the graph's first element; a missing graph or a non-node first
            // element yields no value.
            if (graph?.FirstOrDefault() is not INodeData start)
            {
                return DependencyProperty.UnsetValue;
            }

            // connect graph node to preview node if necessary
            if (preview)
            {
                // Every call with preview on adds a fresh correction node carrying the current
                // slider values, connected from the start node.
                var correction = new LensfunNodeData(node)
                {
                    CropFactor  = cropFactor,
                    Scale       = scale,
                    K1          = k1,
                    K2          = k2
                };

                graph.Add(correction);

                graph.Connect(start, correction);
            }

            var result = new Preview(graph);

            // Preview on clears the cache, so the next call with preview off rebuilds the
            // uncorrected image once and caches it; after that, such calls return DoNothing.
            _Cached = preview ? null : result;

            return result;
        }

        private partial class Preview : ObservableObject
        {
            public Preview(ExecutionGraph graph)
            {
                // Load is not awaited, so the constructor returns at once and Image is filled in
                // later, with change notification updating any binding.
                Load(graph);
            }

            private async Task Load(ExecutionGraph graph)
            {
                Lib.Locator.GetRequiredServices(out IBitmapService bitmapService, out ILogger<NodePreviewConverter> logger);

                try
                {
                    Image = await bitmapService.GetPreviewForExecutionGraph(graph);
                }
                catch (Exception e)
                {
                    // On failure the error is only logged and Image stays null.
                    logger.LogError(e, "");
                }
            }

            [ObservableProperty]
            public partial ImageSource Image { get; set; }
        }
    }

    private class CompleteLineParameterConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values?.Length != 2
                || values[0] is not double actualWidth
                || values[1] is not double actualHeight)
            {
                return DependencyProperty.UnsetValue;
            }

            // Casting truncates fractional pixels, e.g. 640.7 by 480.2 becomes 640 by 480.
            return new Norderio.Ffmpeg.Models.Size((int)actualWidth, (int)actualHeight);
        }
    }
}

/*
 * Lets the user pick a position in an audio file by clicking on its preview. A left click is
 * turned into a fraction of the control's width and passed to the view model of the enclosing
 * page. InverseScale follows the Scale of the nearest ancestor Zoombox through
 * InverseScaleConverter, so it updates as the user zooms.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using INPUT.Converters;
using INPUT.Utilities;
using INPUT.ViewModels.Tabs;
using Xceed.Wpf.Toolkit.Zoombox;

namespace INPUT.Views.Interrogate;

/// <summary>
/// Represents a control used to preview, explore and select a position in an audio file.
/// </summary>
public partial class AudioPreview : UserControl
{
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(AudioPreview));

    public static readonly DependencyProperty InverseScaleProperty = DependencyProperty.Register("InverseScale", typeof(double), typeof(AudioPreview), new PropertyMetadata(0.0));

    public ImageSource Source
    {
        get
        {
            return (ImageSource)GetValue(SourceProperty);
        }
        set
        {
            SetValue(SourceProperty, value);
        }
    }

    public double InverseScale
    {
        get
        {
            return (double)GetValue(InverseScaleProperty);
        }
        set
        {
            SetValue(InverseScaleProperty, value);
        }
    }

    public AudioPreview()
    {
        InitializeComponent();
        SetBinding(SourceProperty, new Binding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
            Path = new(nameof(Source))
        });
        // Ancestor level 1 selects the nearest Zoombox above this control. If there is no Zoombox,
        // the binding has no source and InverseScale keeps its 0.0 default.
        SetBinding(InverseScaleProperty, new Binding
        {
            RelativeSource = new(RelativeSourceMode.FindAncestor, typeof(Zoombox), 1),
            Path = new(Zoombox.ScaleProperty),
            Converter = new InverseScaleConverter()
        });
    }

    protected override async void OnMouseDown(MouseButtonEventArgs e)
    {
        if (e is { LeftButton: MouseButtonState.Pressed })
        {
            var point = e.GetPosition(this);

            // Clicks are ignored unless an ancestor Page has an InterrogateTabViewModel as its
            // DataContext.
            if (VisualTreeHelpers.FindAncestor<Page>(this, null, false) is { DataContext: InterrogateTabViewModel viewModel })
            {
                // Handled must be set before the await, because once the await yields, the routed
                // event has already finished. The value sent runs from 0 at the left edge to 1 at
                // the right; for example, X 150 in a 600-wide control gives 0.25.
                e.Handled = true;
                await viewModel.OnAudioPositionSelected(
                    point.X / ActualWidth
                );
            }
        }
    }
}

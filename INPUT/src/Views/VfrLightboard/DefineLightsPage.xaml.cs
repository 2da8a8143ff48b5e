/*
 * Code-behind for a page where grid clicks edit a lightboard. A single left click on empty space
 * adds a light, and a single right click on a light removes it. Each click waits the system
 * double-click time before it acts, and going forward needs a valid lightboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Views.VfrLightboard;

public partial class DefineLightsPage : Page, INavigationItem
{
    private readonly CancellationManager _ClickCancellation = new();

    public DefineLightsPage()
    {
        InitializeComponent();
    }

    bool INavigationItem.CanGoBack => true;

    bool INavigationItem.CanGoForward => ( DataContext as VfrLightboardViewModel )?.LightFrames?.Lightboard?.IsValid == true;

    private async void Grid_MouseDown( object sender, MouseButtonEventArgs e )
    {
        if( e.Handled )
        {
            return;
        }

        if( DataContext is not VfrLightboardViewModel viewModel
            || viewModel.LightFrames.Lightboard is not { } lightboard )
        {
            return;
        }

        try
        {
            // The token is taken before the ClickCount check, so the second click of a double
            // click still cancels the first click's pending delay and then does nothing itself.
            var cancellationToken = _ClickCancellation.GetNextToken();
            var light = null as ToggleButton;

            if( e.ClickCount <= 1 )
            {
                var position = e.GetPosition( LightToggler );// LightTogglerControl is smaller than the grid and won't be at offset 0,0

                // Stops at the first ToggleButton under the pointer; light stays null when the
                // click lands on empty grid.
                VisualTreeHelper.HitTest(
                    this,
                    target =>
                    {
                        if( target is ToggleButton button )
                        {
                            light = button;
                            return HitTestFilterBehavior.Stop;
                        }

                        return HitTestFilterBehavior.Continue;
                    },
                    _ => HitTestResultBehavior.Stop,
                    new PointHitTestParameters( e.GetPosition( this ) ) );

                // Cancellation throws OperationCanceledException; ConfigureAwait(true) resumes on
                // the UI thread for the lightboard and command calls.
                await Task.Delay( System.Windows.Forms.SystemInformation.DoubleClickTime, cancellationToken ).ConfigureAwait( true );

                if( e.ChangedButton is MouseButton.Left )
                {
                    // A hidden toggle counts as empty space, so the new light goes at the point
                    // relative to LightToggler.
                    if( light?.IsVisible is not true )
                    {
                        lightboard.Add( new OpenCvSharp.Point2f( (float)position.X, (float)position.Y ) );
                    }
                }
                else if( e.ChangedButton is MouseButton.Right
                    && light?.DataContext is VfrLight { } someLight
                    && lightboard.GetPosition( someLight.Kind, someLight.Index ) is { } selectedPosition )
                {
                    lightboard.Remove( selectedPosition );
                }

                // Re-queries command CanExecute because the lightboard has changed.
                CommandManager.InvalidateRequerySuggested();
            }
        }
        catch( OperationCanceledException )
        {
            // A double click is nothing but a bunch of single-clicks strung together
        }
    }
}

/*
 * Code-behind for a light-confirmation page. Going back is always allowed, and going forward needs
 * at least one interval light switched on. Checking or unchecking any toggle inside the page
 * refreshes the SamplesSelectedText binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using INPUT.ViewModels.VfrLightboard;

namespace INPUT.Views.VfrLightboard;

public partial class ConfirmLightsPage : Page, INavigationItem
{
    public ConfirmLightsPage()
    {
        InitializeComponent();
        // Registering on the page catches Checked and Unchecked as they bubble up from every
        // toggle below it.
        AddHandler( ToggleButton.CheckedEvent, new RoutedEventHandler( ConfirmLightsPage_OnChecked ) );
        AddHandler( ToggleButton.UncheckedEvent, new RoutedEventHandler( ConfirmLightsPage_OnChecked ) );
    }

    bool INavigationItem.CanGoBack => true;

    bool INavigationItem.CanGoForward => ( DataContext as VfrLightboardViewModel )?.LightFrames.IntervalLights.Any( x => x.IsOn ) == true;

    private void ConfirmLightsPage_OnChecked( object sender, RoutedEventArgs e )
    {
        if( BindingOperations.GetBindingExpressionBase( SamplesSelectedText, TextBlock.TextProperty ) is not { } expression )
        {
            return;
        }

        // Makes the text re-read its source after the toggle changes.
        expression.UpdateTarget();
    }
}

/*
 * Sets the attached element's DataContext to a service-located view model found by naming
 * convention, trying the element's type and then each base type until a matching type name
 * resolves.
 */
using System.Windows;
using INPUT.Lib;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Views;

public class ViewModelProvider : Behavior<FrameworkElement>
{
    protected override void OnAttached()
    {
        var t = AssociatedObject.GetType();

        while( t != null )
        {
            var ns = t.Namespace?.Replace( ".Views", ".ViewModels", StringComparison.Ordinal );
            // For example, INPUT.Views.VfrLightboard.DefineLightsPage maps to
            // INPUT.ViewModels.VfrLightboard.DefineLightsViewModel.
            var vmType = Type.GetType( $"{ns}.{t.Name.Replace( "Page", "", StringComparison.Ordinal ).Replace( "Control", "", StringComparison.Ordinal )}ViewModel" );

            if( vmType != null )
            {
                if( vmType != Type.Missing )
                {
                    AssociatedObject.DataContext = Locator.GetService( vmType );
                }

                break;
            }
            t = t.BaseType;
        }

        base.OnAttached();
    }
}

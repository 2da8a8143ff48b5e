/*
 * Adds attached properties for WPF selectors: Selection mirrors a ListBox's SelectedItems
 * collection, and TrackCurrentView binds SelectedView to the container generated for a selector's
 * item. Selection is kept up to date by a SelectionChanged handler, which its change callback
 * adds, and by a coerce callback that always yields the ListBox's own collection. Turning
 * TrackCurrentView on builds a one-way binding through ViewValueConverter. It refreshes that
 * binding whenever the selector's ItemContainerGenerator reports a status or item change.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace INPUT.Utilities;

/// <summary>
/// Provides extensions to the Selector object type
/// </summary>
internal static partial class SelectorEx
{
  #region myList.SetBinding( SelectorEx.SelectionProperty, new Binding("SelectedItems", Source = myListBox) { Mode = BindingMode.OneTime } );

  /// <summary>
  /// Provides working and transparent backup property for the dependency property SelectionProperty 
  /// </summary>
  private static readonly DependencyProperty _WatchSelectionChangedProperty =
    DependencyProperty.RegisterAttached(bvb.pvx(35117), typeof(bool), typeof(SelectorEx),
      new PropertyMetadata(false, (o, e) => { }));

  /// <summary>
  /// This dependency property let you to two way binding support as "SelectedItems" property in the ListBox
  /// </summary>
  public static readonly DependencyProperty SelectionProperty =
    DependencyProperty.RegisterAttached(bvb.pvx(35096), typeof(IList), typeof(SelectorEx),
    new UIPropertyMetadata(null,
      (sender, e) => { // after changed the attached value
        // Each change of the attached value on a ListBox adds one more SelectionChanged handler,
        // so later selection changes write the collection back to the property.
        if (sender is ListBox listBox)
        {
          listBox.SelectionChanged += (_, _) =>
          {
            // SetCurrentValue changes the effective value without replacing an existing binding,
            // so a OneTime binding on this property stays in place.
            listBox.SetCurrentValue(SelectionProperty, listBox.SelectedItems);
          };
        }
      },
      (sender, value) =>
      {
        // For a ListBox, any value that is set is coerced to the ListBox's own SelectedItems, so a
        // caller's list is never stored.
        if (sender is ListBox listBox)
        {
          SetWatchSelectionChanged(listBox, true); // to set value
          return listBox.SelectedItems;
        }

        // Objects other than ListBox keep the value they were given unchanged.
        return value;
      }));

  public static IList GetSelection( ListBox obj )
  {
    return obj.GetValue( SelectionProperty ) as IList;
  }

  public static void SetSelection( ListBox obj, IList value )
  {
    obj.SetValue( SelectionProperty, value );
  }

  private static bool GetWatchSelectionChanged( ListBox obj )
  {
    // An unset flag reads as the registered default, false.
    return System.Convert.ToBoolean( obj.GetValue( _WatchSelectionChangedProperty ) );
  }

  private static void SetWatchSelectionChanged( ListBox obj, bool value )
  {
    obj.SetValue( _WatchSelectionChangedProperty, value );
  }

  #endregion

  #region <ListBox utils:SelectorEx.SelectedView="{Binding}" />

  /* 
  * Purpose:
  *   To be able to bind a view model property to the ListBox.SelectedItem Property.
  * 
  * Sample xaml of how to use:
  *   <ListBox utils:SelectorEx.SelectedView="{Binding}" />
  *   or
  *   <ListBox utils:SelectorEx.SelectedView="{Binding Path=MyViewModelPropetyNameToBindTo}" />
  */
  public static void SetSelectedView( DependencyObject element, object value )
  {
    element.SetValue( SelectedViewProperty, value );
  }

  public static object GetSelectedView( DependencyObject element )
  {
    return element.GetValue( SelectedViewProperty );
  }

  public static readonly DependencyProperty SelectedViewProperty =
    DependencyProperty.RegisterAttached( bvb.pvx(35051), typeof( object ), typeof( SelectorEx ), new PropertyMetadata( null ) );

  public static readonly DependencyProperty TrackCurrentViewProperty =
    DependencyProperty.RegisterAttached( bvb.pvx(35028), typeof( bool ), typeof( SelectorEx ),
      new PropertyMetadata( false, TrackCurrentViewChanged ) );

  private static void TrackCurrentViewChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
  {
    if (d is not Selector selector)
      return;
    // False, or a value that is not a bool, clears any binding on SelectedViewProperty, including
    // one declared in XAML.
    if (e.NewValue is not bool track || !track)
    {
      BindingOperations.ClearBinding( selector, SelectedViewProperty );
      return;
    }

    // The converter turns the bound item into its generated container, so SelectedView receives
    // the container and not the data item.
    Binding binding =
      new Binding( bvb.pvx(62883) )
      {
        Source = selector,
        Converter = new ViewValueConverter( selector.ItemContainerGenerator ),
        Mode = BindingMode.OneWay,
      };
    selector.SetBinding( SelectedViewProperty, binding );

    // A container may not exist yet when the item is selected, and the converter then yields null.
    // Re-reading the source on generator events fills SelectedView in once the container has been
    // generated.
    BindingExpression? bindingExpression = selector.GetBindingExpression( SelectedViewProperty );
    selector.ItemContainerGenerator.StatusChanged += ( _, _ ) => bindingExpression?.UpdateTarget();
    selector.ItemContainerGenerator.ItemsChanged += ( _, _ ) => bindingExpression?.UpdateTarget();
  }
  
  public static void SetTrackCurrentView( DependencyObject element, bool value )
  {
    element.SetValue( TrackCurrentViewProperty, value );
  }

  public static bool GetTrackCurrentView( DependencyObject element )
  {
    return (bool)element.GetValue( TrackCurrentViewProperty );
  }

  private partial class ViewValueConverter : IValueConverter
  {
    private readonly ItemContainerGenerator _ItemContainerGenerator;

    public ViewValueConverter( ItemContainerGenerator itemContainerGenerator )
    {
      // A null generator throws at construction, so Convert never has to check it.
      _ItemContainerGenerator = itemContainerGenerator ?? throw new ArgumentNullException( bvb.pvx(62487) );
    }

    /// <summary>
    /// A null item gives null. An item whose container has not been generated also gives null.
    /// </summary>
    public object? Convert( object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture )
      => value is null ? null : _ItemContainerGenerator.ContainerFromItem( value );

    /// <summary>
    /// Only reached from a two-way binding. The binding built above is OneWay, so this method is
    /// not called there.
    /// </summary>
    public object ConvertBack( object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture )
      => throw new NotSupportedException();
  }

  #endregion
}

using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.Playlists;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace INPUT.Views.Interrogate.Presenter;

/// <summary>
/// Represents the information panel for the presenter window, providing bindings and event handling
/// for annotation menu and selection states.
/// </summary>
public partial class PresenterInfoPanel : UserControl
{
  #region Construction

  /// <summary>
  /// Initializes a new instance of the <see cref="PresenterInfoPanel"/> class.
  /// </summary>
  public PresenterInfoPanel()
  {
    // The named annotation menu must exist before the handler is attached below.
    InitializeComponent();

    // Set the data context to the playlists service
    DataContext = Locator.GetRequiredService<IPlaylists>();

    // Ensure toggling a new annotation type on clears any other annotation types that may be on
    annotationMenu.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(PresenterInfoPanel_Checked));
  }

  #endregion
  #region Event implementation

  /// <summary>
  /// Ensures that annotation types are exclusive by unchecking all other toggle buttons when one is checked.
  /// </summary>
  private void PresenterInfoPanel_Checked(object sender, RoutedEventArgs e)
  {
    // The Checked event bubbles up from any nested toggle, so only a ToggleButton source is acted
    // on.
    if (e.OriginalSource is not ToggleButton checkedButton)
      return;

    // Ignore if the checked button isn't part of the annotation menu
    if (!annotationMenu.Children.Contains(checkedButton))
      return;

    // Uncheck all other toggle buttons in the annotation menu
    annotationMenu.Children
      .OfType<ToggleButton>()
      .Where(x => x != e.OriginalSource)
      .ForEach(x => x.IsChecked = false);
  }

  #endregion
}

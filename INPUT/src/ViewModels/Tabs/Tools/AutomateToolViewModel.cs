/*
 * Declares an empty view model class that only inherits the toolkit's ObservableRecipient
 * behavior.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Tabs.Tools;

public class AutomateToolViewModel : ObservableRecipient
{

}

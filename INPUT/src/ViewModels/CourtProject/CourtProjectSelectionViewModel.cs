/*
 * Dialog view model that holds two choices, a selection kind and an extract type; each setter uses
 * SetProperty, which raises change notification only when the value actually changes.
 */
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Interfaces;

namespace INPUT.ViewModels.CourtProject;

public class CourtProjectSelectionViewModel(IMessenger messenger, IDispatcher dispatcher) : Dialogs.DialogViewModel(messenger, dispatcher)
{
    private CountProjectSelection _selectType;
    public CountProjectSelection SelectType 
    { 
        get => _selectType; 
        set => SetProperty(ref _selectType, value); 
    }

    private CountProjectType _extractType;
    public CountProjectType ExtractType
    {
        get => _extractType;
        set => SetProperty(ref _extractType, value);
    }
}

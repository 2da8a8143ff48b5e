/*
 * Holds the title and message for a licensing error dialog, both set once by the constructor into
 * generated observable properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Dialogs;

public partial class LicensingErrorViewModel : DialogViewModel
{
    [ObservableProperty]
    private string _Title;
    [ObservableProperty]
    private string _Message;

    public LicensingErrorViewModel(string title, string message, IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
        this.Title = title;
        this.Message = message;
    }
}

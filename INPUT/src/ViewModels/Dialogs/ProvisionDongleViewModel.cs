/*
 * Drives a dialog that activates a dongle by sending the typed order number and the dongle
 * service's encrypted info to a web service. The affirmative command is enabled only while the
 * number is non-empty and error-free, and each edit re-evaluates that. On success the dialog
 * closes affirmatively; any failure marks the order number field as invalid instead.
 */
using System.ComponentModel.DataAnnotations;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Common.Models;
using INPUT.Interfaces;

using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Dialogs;

public partial class ProvisionDongleViewModel : DialogViewModel
{
    public ProvisionDongleViewModel(IMessenger messenger, IDispatcher dispatcher,
                                    IInputWebService webService, IDongleService dongleService,
                                    ILogger<ProvisionDongleViewModel> logger)
        : base(messenger, dispatcher)
    {
        Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        WebService = webService ?? throw new ArgumentNullException(nameof(webService));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        DongleService = dongleService ?? throw new ArgumentNullException(nameof(dongleService));
        AffirmativeCommand = new AsyncRelayCommand(OnActivate, CanActivate);
    }

    private IDispatcher Dispatcher { get; }
    private IInputWebService WebService { get; }
    private ILogger<ProvisionDongleViewModel> Logger { get; }
    private IDongleService DongleService { get; }

    [ObservableProperty] 
    [NotifyDataErrorInfo] 
    [OrderNumberValidator] 
    private string _OrderNumber = string.Empty;

    /// <summary>
    /// Without this notification, the button would keep the enabled state it had before the edit.
    /// </summary>
    partial void OnOrderNumberChanged(string value) => (AffirmativeCommand as IRelayCommand)?.NotifyCanExecuteChanged();

    public string EncryptedDongleData => DongleService.EncryptedDongleInfo;

    public string DongleCode => DongleService.DongleKey;
    
    /// <summary>
    /// Validates an empty value in place of the typed text under the OrderNumber name, which is how
    /// every failure path flags that field.
    /// </summary>
    private void ShowError() => ValidateProperty(string.Empty, nameof(OrderNumber));

    protected async Task OnActivate()
    {
        try
        {
            var order_number = OrderNumber;
            var dongle_data = EncryptedDongleData;
            if (order_number is null || dongle_data is null)
                return;

            OrderNumberValidatorAttribute validator = new();
            // A fresh attribute instance rechecks the value captured above, independently of
            // HasErrors.
            if (!validator.IsValid(order_number))
            {
                ShowError();
                return;
            }

            DongleActivationRequest request = new(order_number, dongle_data);
            // Because of ConfigureAwait(false), the code after this await may run off the UI
            // thread.
            var success = await WebService.ActivateDongle(request).ConfigureAwait(false);
            if (!success)
            {
                ShowError();
                return;
            }
            
            OnAffirmative();
        }
        catch (Exception)
        {
            ShowError();
            // Only the dongle code and order number are logged, at trace level, and the exception
            // itself is discarded.
            Logger.LogTrace("Failed to activate dongle {DongleCode} under order number {OrderNumber}", DongleCode, OrderNumber);
        }
    }

    /// <summary>
    /// For example, an empty order number or any current validation error leaves the command
    /// disabled.
    /// </summary>
    private bool CanActivate() => !HasErrors && OrderNumber.Length > 0;
}

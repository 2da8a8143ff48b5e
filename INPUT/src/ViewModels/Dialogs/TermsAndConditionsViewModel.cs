/*
 * Backs a terms-and-conditions dialog with a region selector and a telemetry opt-in flag that is
 * written to stored options whenever it changes. The constructor seeds the flag from the stored
 * setting. Loading then initializes the region selector and resets the flag based on the region it
 * chose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.ExtendedAccess;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Authentication;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Properties;
using static INPUT.Services.TermsAndConditionsService;
using INPUT.Services.ApplicationInsights;
using Microsoft.Extensions.Options;
using Options = INPUT.Services.TermsAndConditionsService.Options;

namespace INPUT.ViewModels.Dialogs;

public partial class TermsAndConditionsViewModel : DialogViewModel
{
    private readonly IWriteableOptions<Options> _Options;

    [ObservableProperty] private bool _EnableTelemetry;

    public TermsAndConditionsViewModel(
        IMessenger messenger,
        IDispatcher dispatcher,
        IWriteableOptions<Options> settings,
        IRegionProvider regionProvider,
        ITelemetry telemetry,
        IRegionCodeProvider regionCodeProvider,
        IOptions<LastAgencyOptions> lastAgencyOptions) : base(messenger, dispatcher)
    {
        _Options = settings ?? throw new ArgumentNullException(nameof(settings));

        // The selector is given the same writeable settings instance this view model updates.
        RegionSelector = new RegionSelectorViewModel(regionProvider, settings, lastAgencyOptions, telemetry, regionCodeProvider);

        // A missing stored value becomes false. The field already starts false, so only a stored
        // true changes it and triggers a write-back.
        EnableTelemetry = settings.CurrentValue.TelemetryEnabled ?? false;
    }

    public RegionSelectorViewModel RegionSelector { get; }

    public override async Task OnLoadAsync(CancellationToken cancellationToken)
    {
        await base.OnLoadAsync(cancellationToken).ConfigureAwait(false);

        await RegionSelector.InitializeAsyncWork().ConfigureAwait(false);

        // This replaces the constructor's value: a gov region turns telemetry off, any other
        // region turns it on, and the change hook persists the result.
        EnableTelemetry = !RegionSelector.IsGovRegion;
    }

    partial void OnEnableTelemetryChanged(bool value)
    {
        // The generated setter calls this only when the value actually differs from the current
        // one.
        _Options.Update(x => x.TelemetryEnabled = value);
    }
}

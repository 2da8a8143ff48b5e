/*
 * Holds the list of selectable regions and keeps the chosen one in step with stored options and
 * telemetry. InitializeAsyncWork fills Regions from the region provider, then selects the region
 * whose Ids contain the id resolved by GetDefaultRegionId. Setting Selected runs
 * OnSelectedChanged, which writes the region's first id back to the writeable options, fetches a
 * missing instrumentation key and updates IsGovRegion. When a default region matches,
 * initialization therefore also persists it through that callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Authentication;
using Norderio.Partner.Api.Client.ExtendedAccess;
using INPUT.Collections;
using INPUT.Properties;
using static INPUT.Services.TermsAndConditionsService;
using Options = INPUT.Services.TermsAndConditionsService.Options;
using INPUT.Services.ApplicationInsights;
using Microsoft.Extensions.Options;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using INPUT.Common.Telemetry;
using INPUT.Views.Dialogs;

namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// Provides a selection of regions.
/// </summary>
public partial class RegionSelectorViewModel : ObservableObject
{
    #region Fields
    readonly IRegionProvider _RegionProvider;
    readonly IWriteableOptions<Options> _Options;
    readonly IOptions<LastAgencyOptions> _LastAgencyOptions;
    readonly ITelemetry _Telemetry;
    readonly IRegionCodeProvider _RegionCodeProvider;
    #endregion

    #region Observable Properties
    [ObservableProperty]
    Region? _Selected;

    [ObservableProperty]
    ConcurrentCollection<Region> _Regions;

    [ObservableProperty]
    bool _IsGovRegion;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates an instance of <see cref="RegionSelectorViewModel"/>.
    /// </summary>
    public RegionSelectorViewModel( 
        IRegionProvider regionProvider,
        IWriteableOptions<Options> options,
        IOptions<LastAgencyOptions> lastAgencyOptions,
        ITelemetry telemetry,
        IRegionCodeProvider regionCodeProvider )
    {
        _RegionProvider = regionProvider ?? throw new ArgumentNullException( nameof( regionProvider ) );
        _Options = options ?? throw new ArgumentNullException( nameof( options ) );
        _LastAgencyOptions = lastAgencyOptions ?? throw new ArgumentNullException( nameof( lastAgencyOptions ) );
        _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
        _RegionCodeProvider = regionCodeProvider ?? throw new ArgumentNullException(nameof(regionCodeProvider));

        // Starts empty so bindings have a collection before InitializeAsyncWork adds the
        // provider's regions.
        Regions = [];
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Loads the available regions and selects the default one.
    /// </summary>
    public async Task InitializeAsyncWork()
    {
        var defaultRegions = ( await _RegionProvider.GetDefaultRegionsAsync().ConfigureAwait( false ) );
    
        Regions.AddRange(defaultRegions);
    
        var defaultRegionId = await GetDefaultRegionId().ConfigureAwait( false );
        // If no region lists the resolved id, Selected stays null and IsGovRegion ends up false.
        Selected = Regions.FirstOrDefault( r => r.Ids.Contains(defaultRegionId));
        // Covers the case where no match keeps Selected null, so the change callback does not run.
        IsGovRegion = Selected?.IsGovRegion ?? false;
    }

    /// <summary>
    /// Resolution order is the stored RegionId, then the region code looked up for the last
    /// agency's domain, upper-cased, then Region.DefaultRegionId. For example, with no stored id
    /// and a lookup result of "eu", the result is "EU".
    /// </summary>
    async Task<string> GetDefaultRegionId()
    {
        string? defaultRegionId = _Options.CurrentValue.RegionId;
        // An empty string, stored when the selection is cleared, is not null, so it is returned
        // and matches only a region that lists an empty id.
        if( defaultRegionId is not null)
        {
            return defaultRegionId;
        }
    
        var fullyQualifiedDomain = _LastAgencyOptions.Value.FullyQualifiedDomain;
        if( fullyQualifiedDomain is null)
        {
            return Region.DefaultRegionId;
        }
    
        string? regionCode = await _RegionCodeProvider.GetRegionCodeAsync(fullyQualifiedDomain, CancellationToken.None).ConfigureAwait(false);
        return regionCode?.ToUpperInvariant() ?? Region.DefaultRegionId; 
    }
    #endregion

    #region Observable Callbacks
    async partial void OnSelectedChanged(Region? value)
    {
        // Clearing the selection stores an empty string rather than null.
        _Options.Update(o => o.RegionId = value?.Ids[0] ?? string.Empty);
    
        // The property pattern also rules out null, so only a selected region without a key
        // fetches one.
        if( value is { HasInstrumentationKey: false})
        {
            var temp = value;
            try
            {
                temp.InstrumentationKey = await _RegionProvider.GetInstrumentationKeyForRegionAsync(value.Ids[0], CancellationToken.None);
            }
            catch( Exception )
            {
                // The key stays unset, so a later selection of this region fetches it again.
            }
            // The telemetry client is switched only right after a key is fetched here; a region
            // that already had a key does not reconfigure it in this callback.
            if( value.HasInstrumentationKey)
            {
                _Telemetry.SetClientWithInstrumentationKey( value.InstrumentationKey );
            }
        }
    
        IsGovRegion = value?.IsGovRegion ?? false;
    }
    #endregion
}

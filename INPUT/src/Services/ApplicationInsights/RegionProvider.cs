/*
 * Supplies the Application Insights regions offered to the user and fetches a region's
 * instrumentation key from a remote endpoint. Region names come from the localizer, and a
 * development group is appended only while a feature flag is on. Key lookup sends a GET relative
 * to the injected HttpClient's base address and decrypts the body. The failures it handles are
 * logged and turned into an empty string rather than thrown.
 */
using System.Net.Http;
using INPUT.Common.Utilities;
using INPUT.Properties;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;

namespace INPUT.Services.ApplicationInsights;

/// <summary>
/// This class retrieves a list of regions and their corresponding instrumentation keys.
/// </summary>
public class RegionProvider : IRegionProvider
{
    /// <summary>
    /// Creates a new instance of <see cref="RegionProvider"/>.
    /// </summary>
    public RegionProvider(
        HttpClient client,
        ILocalizer stringLocalizer,
        ILogger<RegionProvider> logger,
        IFeatureManager featureManager)
    {
        _Client = client ?? throw new ArgumentNullException(nameof(client));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _FeatureManager = featureManager ?? throw new ArgumentNullException(nameof(featureManager));
    }

    /// <summary>
    /// Retrieves the instrumentation key for the specified region identifier.
    /// </summary>
    /// <param name="selectedRegionId">The region identifier whose instrumentation key is requested.</param>
    /// <param name="token">A <see cref="CancellationToken"/> that my be used to cancel the request on demand.</param>
    /// <returns>The instrumentation key.</returns>
    public async Task<string> GetInstrumentationKeyForRegionAsync(string selectedRegionId, CancellationToken token)
    {
        try
        {
            // The relative URI is resolved against the client's BaseAddress, so a region id abc
            // requests key/abc under that base.
            var response = await _Client.GetStringAsync(new Uri($"key/{selectedRegionId}", UriKind.Relative), token).ConfigureAwait(false);

            // Stays empty unless decryption succeeds, so a blank or undecryptable body yields an
            // empty key.
            string instrumentationKey = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(response))
                {
                    // Thrown only to reach the catch below, so a blank body is logged the same way
                    // as a decryption failure.
                    throw new ArgumentException("Response cannot be null or empty.");
                }

                instrumentationKey = EncryptHelper.Decrypt(response);
            }
            catch (Exception ex)
            {
                // Catches every exception from the check and from Decrypt, logs it with the raw
                // response, and falls through to return the empty key.
                Log.AiInstrumentationKeyFailedDecryption(_Logger, response, selectedRegionId, ex);
            }

            return instrumentationKey;
        }
        catch (HttpRequestException ex)
        {
            // GetStringAsync also raises HttpRequestException for non-success status codes, so
            // those yield an empty key too.
            Log.AiInstrumentationKeyHttpReuquestFailed(_Logger, selectedRegionId, ex);
            return string.Empty;
        }
        catch (OperationCanceledException ex)
        {
            // Covers cancellation through token as well as HttpClient timeouts, which surface as
            // TaskCanceledException.
            Log.AiInstrumentationKeyRetrievalOperationCancelled(_Logger, selectedRegionId, ex);
            return string.Empty;
        }
        catch (System.Net.Sockets.SocketException ex)
        {
            Log.AiInstrumentationKeyHttpReuquestFailed(_Logger, selectedRegionId, ex);
            return string.Empty;
        }
    }

    /// <summary>
    /// Builds a new list on every call, with eight fixed entries and no instrumentation keys set.
    /// The government entry is flagged IsGovRegion and groups two ids, and the US entry groups
    /// three ids. The capacity fits the fixed entries exactly.
    /// </summary>
    public async Task<IReadOnlyList<Region>> GetDefaultRegionsAsync()
    {
        var regions = new List<Region>(capacity: 8)
        {
            //// Production Regions
            new([RegionID.AustraliaEast], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryAU_Text)),
            new([RegionID.CanadaEast], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryCA_Text)),
            new([RegionID.EuropeNorth], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryEUNorth_Text)),
            new([RegionID.LatinAmericaEast], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryLA_Text)),
            new([RegionID.EuropeWest], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryEUWest_Text)),
            new([RegionID.UK], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryUK_Text)),
            new([RegionID.USGovDoDIL2, RegionID.USGovDoDIL4], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DisabledGov_Text), isGovRegion: true),
            new([RegionID.EastUS, RegionID.CentralUS, RegionID.WestUS], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_DefaultCountryUS_Text)),
        };

        // The flag is read on every call, so a change takes effect the next time the list is
        // built.
        if (await _FeatureManager.IsEnabledAsync(Feature.AllowDevelopmentTelemetry))
        {
            regions.Add(new([RegionID.Staging, RegionID.Dev, RegionID.Local], name: _StringLocalizer.GetString(LocalizationKey.ApplicationInsightsRegion_StagingDev_Text)));
        }

        return regions;
    }

    private readonly ILocalizer _StringLocalizer;
    private readonly HttpClient _Client;
    private readonly ILogger<RegionProvider> _Logger;
    private readonly IFeatureManager _FeatureManager;
}

/*
 * Looks up an agency's region code by fetching a JSON site-info document from a fixed well-known
 * path on the agency's domain and reading its regionCode field.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;

namespace Norderio.Partner.Api.Client.ExtendedAccess;

public class RegionCodeProvider : IRegionCodeProvider
{
    private readonly HttpClient _Client;
    private readonly ILogger<RegionCodeProvider> _Logger;

    public RegionCodeProvider(HttpClient client, ILogger<RegionCodeProvider> logger)
    {
        _Client = client ?? throw new ArgumentNullException(nameof(client));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public async Task<string?> GetRegionCodeAsync(string agencyDomain, CancellationToken cancellationToken = default)
    {
        if (agencyDomain == null) throw new ArgumentNullException(nameof(agencyDomain));
        // A null deserialized body is logged and returns null; a body whose regionCode is missing
        // also returns null, but without a log entry.
        var response = await _Client.GetFromJsonAsync<RegionCodeResponse>(GetUri(agencyDomain), cancellationToken).ConfigureAwait(false);
        if (response == null)
        {
            Log.FailedToRetrieveRegionCode(_Logger, agencyDomain);
            return null;
        }

        return response.RegionCode;
    }

    private static Uri GetUri(string agencyDomain)
    {
        var baseUri = new Uri($"https://{agencyDomain.TrimEnd('/')}", UriKind.Absolute);
        return new Uri(baseUri, @".well-known/evidence.com/get_site_info");
    }
}

internal sealed record RegionCodeResponse(
    [property: JsonPropertyName("regionCode")]
    string? RegionCode
);

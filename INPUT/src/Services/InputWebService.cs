using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using INPUT.Common.Models;
using INPUT.Interfaces;
using Microsoft.Extensions.Logging;
using INPUT.Common.Models;

namespace INPUT.Services;

public class InputWebService : IInputWebService
{
    private readonly HttpClient _HttpClient;
    private readonly ILogger<InputWebService> _Logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="InputWebService"/> class.
    /// </summary>
    /// <param name="httpClient">The HTTP client for making web requests.</param>
    /// <param name="logger">The logger for logging errors and information.</param>
    /// <exception cref="ArgumentNullException">Thrown when httpClient or logger is null.</exception>
    public InputWebService(HttpClient httpClient, ILogger<InputWebService> logger)
    {
        this._HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        this._Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Asynchronously gets the dongle code for a USB serial number by making an HTTP GET request.
    /// </summary>
    /// <param name="serialNumber">The serial number to look up.</param>
    /// <returns>The dongle code as a string if found; otherwise, empty.</returns>
    public async Task<string> GetDongleCodeForUsbSerialNumber(string serialNumber)
    {
        // The query is relative, so the HttpClient must have a BaseAddress. A non-success status
        // throws HttpRequestException; an empty string comes back only when the server replies
        // with an empty body.
        return await this._HttpClient.GetStringAsync(
            "?ctl=l&aksn=" + serialNumber).ConfigureAwait(false);
    }

    /// <summary>
    /// Attempts to get the minimum required version asynchronously from the configured endpoint.
    /// </summary>
    /// <remarks>
    /// This method attempts to retrieve the minimum required version, but if an exception occurs
    /// during the request, it logs the error and returns the default value instead of
    /// propagating the exception.
    /// </remarks>
    /// <returns>A task representing the asynchronous operation result containing the minimum required version as a string, or the default value if not found.</returns>
    public async Task<string> GetMinimumRequiredVersion()
    {
        // The empty string is the fallback returned on any failure or empty reply.
        var minimumRequiredVersion = "";

        try
        {
            var versionString = await this._HttpClient.GetStringAsync(
                "?ctl=mr").ConfigureAwait(false);
            // An empty response and a failed request both yield the empty string, so callers
            // cannot tell them apart.
            if (!string.IsNullOrEmpty(versionString))
            {
                minimumRequiredVersion = versionString;
            }
        }
        catch (Exception ex)
        {
            Log.ErrorGettingMinimumRequiredVersion(this._Logger, ex);
        }

        return minimumRequiredVersion;
    }

    /// <summary>
    /// Asynchronously retrieves the license code for a given hardware ID by making an HTTP GET request.
    /// </summary>
    /// <param name="hardwareId">The unique identifier of the hardware to look up.</param>
    /// <returns>The license code as a string if found; otherwise, empty.</returns>
    public async Task<string> GetLicenseCodeForHardwareId(string hardwareId)
    {
        // Same behaviour as the serial number lookup: the result is empty only for an empty body,
        // and failures throw.
        return await this._HttpClient.GetStringAsync(
            "?ctl=l&bhi=" + hardwareId).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously retrieves the user registered for a license code by making an HTTP GET request.
    /// </summary>
    /// <param name="licenseCode">The license code to look up.</param>
    /// <returns>The user as a string if found; otherwise, empty.</returns>
    public async Task<string?> GetUserFromLicense(string licenseCode)
    {
        return await this._HttpClient.GetStringAsync(
            "?ctl=u&bl=" + licenseCode).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously retrieves the product name of a license code by making an HTTP GET request.
    /// </summary>
    /// <param name="licenseCode">The license code to look up.</param>
    /// <returns>The product name as a string if found; otherwise, empty.</returns>
    public async Task<string?> GetLicenseProductName(string licenseCode)
    {
        Guard.IsNotNullOrWhiteSpace(licenseCode, nameof(licenseCode));

        return await this._HttpClient.GetStringAsync(
            "?ctl=p&bl=" + licenseCode).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously retrieves the Norderio ID for a license code by making an HTTP GET request.
    /// </summary>
    /// <param name="licenseCode">The license code to look up.</param>
    /// <returns>The Norderio ID as a string if found; otherwise, empty.</returns>
    /// <exception cref="ArgumentNullException">Thrown when licenseCode is null.</exception>
    public async Task<string> GetLicenseNorderioAxNumber(string licenseCode)
    {
        // Null throws ArgumentNullException; empty or whitespace-only throws ArgumentException, so
        // no request is made for blank codes.
        Guard.IsNotNullOrWhiteSpace(licenseCode, nameof(licenseCode));

        return await this._HttpClient.GetStringAsync(
            "?ctl=l&bl=" + licenseCode).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously sets the release type for a license code by making an HTTP GET request.
    /// </summary>
    /// <param name="licenseCode">The license code to update.</param>
    /// <param name="releaseType">The release type to set; a default is used when null or empty.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task SetReleaseType(string licenseCode, string? releaseType)
    {
        // Only null or empty falls back to "Stable"; a whitespace-only value is sent as given.
        if (string.IsNullOrEmpty(releaseType))
        {
            releaseType = "Stable";
        }

        // The response body is discarded; only a non-success status matters, and GetStringAsync
        // throws on it.
        await this._HttpClient.GetStringAsync(
            "?bl=" + licenseCode + "&relType=" + releaseType).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously activates a license by posting a license activation request.
    /// </summary>
    /// <param name="request">The license activation request containing the necessary information.</param>
    /// <returns>A task representing the asynchronous operation, containing the license activation response.</returns>
    public async Task<LicenseActivationResponse> ActivateLicense(LicenseActivationRequest request)
    {
        var response =
            await this._HttpClient.PostAsJsonAsync("?ctl=l&ala=l", request)
                .ConfigureAwait(false);
        // The status is checked before reading the content so that an error body is never
        // deserialized as a LicenseActivationResponse.
        response.EnsureSuccessStatusCode();
        var result = await response.Content.ReadFromJsonAsync<LicenseActivationResponse>()
            .ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Asynchronously activates a dongle by posting a dongle activation request.
    /// </summary>
    /// <param name="request">The dongle activation request containing the necessary information.</param>
    /// <returns>A task representing the asynchronous operation, returning true when the activation succeeded.</returns>
    public async Task<bool> ActivateDongle(DongleActivationRequest request)
    {
        var response = await this._HttpClient.PostAsJsonAsync("?ctl=da", request)
            .ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            // The error body is read before the status check throws, because it is no longer
            // reachable once the exception propagates; an empty body is not logged.
            var error = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!string.IsNullOrEmpty(error))
            {
                this._Logger.LogError("Dongle activation failed: {Error}", error);
            }
        }

        // This method never returns false: a non-success status throws HttpRequestException here,
        // after the body has been logged, so callers must handle the exception rather than test
        // the result.
        response.EnsureSuccessStatusCode();

        return true;
    }
}

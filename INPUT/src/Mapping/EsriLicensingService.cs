/*
 * Fetches an encrypted map API key over the injected HttpClient, decrypts it and returns it,
 * logging each outcome through the Log helpers. HTTP, socket and cancellation failures and any
 * decryption exception are logged and turn into null rather than an exception, so callers must
 * handle null.
 */
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace INPUT.Mapping;

public class EsriLicensingService(HttpClient httpClient, ILogger<EsriLicensingService> logger) : IMapLicensingService
{
    // Should throw if null
    private HttpClient Client { get; } = httpClient ?? throw new ArgumentNullException(nameof(httpClient));

    // Whether we should throw if null makes no practical difference
    private ILogger<EsriLicensingService> Logger { get; } = logger ?? throw new ArgumentNullException(nameof(logger));

    public async Task<string?> GetApiKeyAsync(CancellationToken token)
    {
        try
        {
            // The relative URI is resolved against the client's BaseAddress.
            var encryptedApiKey = await Client.GetStringAsync(new Uri("/api/maps/esri/key", UriKind.Relative), token)
                .ConfigureAwait(false);

            // This inner try keeps decryption failures apart from transport failures, so the
            // undecryptable text can be logged.
            try
            {
                var apiKey = Common.Utilities.EncryptHelper.Decrypt(encryptedApiKey);

                Log.RetrievingMappingApiKeySuccess(Logger, apiKey);

                return apiKey;
            }
            catch (Exception exc)
            {
                Log.DecryptingMappingApiKeyFailed(Logger, encryptedApiKey, exc);

                return null;
            }
        }
        catch (HttpRequestException exc)
        {
            Log.RetrievingMappingApiKeyFailed(Logger, exc);

            return null;
        }
        catch (OperationCanceledException exc)
        {
            // This covers the token and also HttpClient timeouts, which surface as
            // TaskCanceledException.
            Log.RetrievingMappingApiKeyCancelled(Logger, exc);

            return null;
        }
        catch (SocketException exc)
        {
            Log.RetrievingMappingApiKeyFailed(Logger, exc);

            return null;
        }
    }
}

/*
 * Rewrites each outgoing request URI onto the configured base address, keeping only the original
 * path and query, then passes the request down the handler pipeline.
 */
namespace Norderio.Partner.Api.Client;

class BaseAddressHandler(PartnerApiClientOptions options) : DelegatingHandler
{
    private PartnerApiClientOptions Options { get; } = options;

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        var path = request.RequestUri;
        if (path is not null)
            request.RequestUri = new Uri(Options.BaseAddress, path.PathAndQuery);

        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }
}

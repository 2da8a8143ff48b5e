/*
 * Adapts the inherited media client to IMediaApi, building it from the given HttpClient and
 * configuration with null as the third base argument.
 */
using Norderio.Partner.Api.Client.Media;
using Norderio.Partner.Api.Client.Shared;
using System.Net.Http;

namespace Norderio.Partner.Api.Client;

public class MediaApi : Media.Api.MediaApi, IMediaApi
{
    public MediaApi(HttpClient client, Configuration configuration)
        : base(client, configuration, null) { }

    /// <summary>
    /// Explicit implementations forward unchanged to the base methods; the async variant takes no
    /// session token, unlike the synchronous one.
    /// </summary>
    Uri IMediaApi.GetStreamingUri(Guid partnerId, Guid evidenceId, Guid fileId, string streamingSessionToken, bool autoRotate, bool autoFixPts) =>
        base.GetStreamingUri(partnerId, evidenceId, fileId, streamingSessionToken, autoRotate, autoFixPts);

    Task<Uri> IMediaApi.GetStreamingUriAsync(Guid partnerId, Guid evidenceId, Guid fileId, bool autoRotate, bool autoFixPts, CancellationToken token) =>
        base.GetStreamingUriAsync(partnerId, evidenceId, fileId, autoRotate, autoFixPts, token);
}

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.ExtendedAccess;
using Norderio.Partner.Api.Client.Media.Api;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Medias components that are expected to be accessed directly from the entry base component.
/// </summary>
public interface IMediaApi : IMediaApiAsync, IApiAccessor
{
    /// <summary>
    /// Asynchronously retrieves the URI for streaming a media file from the specified evidence and file IDs.
    /// </summary>
    /// <param name="partnerId">The unique id of a particular client.</param>
    /// <param name="evidenceId">The unique id of the parent evidence.</param>
    /// <param name="fileId">The unique id corresponding to the system file type.</param>
    /// <param name="autoRotate">Determines if streaming applies any device rotate to a design file. Defaults to true.</param>
    /// <param name="autoFixPts">Determines if streaming applies a fix to any video timeline inaccuracy. Defaults to true.</param>
    /// <param name="token">A cancellation token to cancel the request.</param>
    /// <returns>A URI for streaming the specified media file.</returns>
    Task<Uri> GetStreamingUriAsync(Guid partnerId, Guid evidenceId, Guid fileId, bool autoRotate = true, bool autoFixPts = true, CancellationToken token = default);

    /// <summary>
    /// Gets the URI for streaming a media file from the specified evidence and file IDs.
    /// </summary>
    /// <param name="partnerId">The unique id of a particular client.</param>
    /// <param name="evidenceId">The unique id of the parent evidence.</param>
    /// <param name="fileId">The unique id corresponding to the system file type.</param>
    /// <param name="streamingSessionToken">The streaming session identifier the system uses to locate the session with the target file.</param>
    /// <param name="autoRotate">Determines if streaming applies any device rotate to a design file. Defaults to true.</param>
    /// <param name="autoFixPts">Determines if streaming applies a fix to any video timeline inaccuracy. Defaults to true.</param>
    /// <returns>A URI for streaming the specified media file.</returns>
    Uri GetStreamingUri(Guid partnerId, Guid evidenceId, Guid fileId, string streamingSessionToken, bool autoRotate = true, bool autoFixPts = true);
}

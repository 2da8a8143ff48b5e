using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Media.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Media.Api;

/// <summary>
/// Represents a collection of functions to interact with the API endpoints for all Media related tasks.
/// </summary>
public interface IMediaApiSync : Shared.IApiAccessor
{
    /// <summary>
    /// obtain basic start-up information for a given evidence
    /// </summary>
    /// <exception cref="ApiException">Thrown when fails to make API call</exception>
    /// <param name="partnerId">The ID for your unique partnership with Norderio</param>
    /// <param name="evidenceId">Evidence ID</param>
    /// <param name="fileId">File ID</param>
    /// <returns>GetMediaStartInformation200Response</returns>
    GetMediaStartInformation200Response GetMediaStartInformation(
        Guid partnerId,
        Guid evidenceId,
        Guid fileId
    );

    /// <summary>
    /// obtain basic start-up information for a given evidence
    /// </summary>
    /// <exception cref="ApiException">Thrown when fails to make API call</exception>
    /// <param name="partnerId">The ID for your unique partnership with Norderio</param>
    /// <param name="evidenceId">Evidence ID</param>
    /// <param name="fileId">File ID</param>
    /// <returns>ApiResponse of GetMediaStartInformation200Response</returns>
    ApiResponse<GetMediaStartInformation200Response> GetMediaStartInformationWithHttpInfo(
        Guid partnerId,
        Guid evidenceId,
        Guid fileId
    );
}

/// <summary>
/// Represents a collection of functions to interact with the API endpoints for all Media related tasks.
/// </summary>
public interface IMediaApiAsync : Shared.IApiAccessor
{
    /// <summary>
    /// obtain basic start-up information for a given evidence
    /// </summary>
    /// <exception cref="ApiException">Thrown when fails to make API call</exception>
    /// <param name="partnerId">The ID for your unique partnership with Norderio</param>
    /// <param name="evidenceId">Evidence ID</param>
    /// <param name="fileId">File ID</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of GetMediaStartInformation200Response</returns>
    Task<GetMediaStartInformation200Response> GetMediaStartInformationAsync(
        Guid partnerId,
        Guid evidenceId,
        Guid fileId,
        CancellationToken cancellationToken = default
    );

    /// <summary>
    /// obtain basic start-up information for a given evidence
    /// </summary>
    /// <exception cref="ApiException">Thrown when fails to make API call</exception>
    /// <param name="partnerId">The ID for your unique partnership with Norderio</param>
    /// <param name="evidenceId">Evidence ID</param>
    /// <param name="fileId">File ID</param>
    /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
    /// <returns>Task of ApiResponse (GetMediaStartInformation200Response)</returns>
    Task<ApiResponse<GetMediaStartInformation200Response>> GetMediaStartInformationWithHttpInfoAsync(
        Guid partnerId,
        Guid evidenceId,
        Guid fileId,
        CancellationToken cancellationToken = default
    );
}

/// <summary>
/// Represents a collection of functions to interact with the API endpoints
/// </summary>
public interface IMediaApi : IMediaApiSync, IMediaApiAsync
{
}

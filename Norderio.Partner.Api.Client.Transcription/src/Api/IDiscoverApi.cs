using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Transcription.Model;

namespace Norderio.Partner.Api.Client.Transcription.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Get twenty-five (25) words of a transcription, three entries (<25 words) prior to the queried timestamp, and the full transcription as downloadable VTT and text files. Formatting is not maintained in downloading, as these files are used for search and captioning purposes, not copying full transcriptions.
        /// </summary>
        /// <remarks>
        /// This endpoint returns two formats of the transcription in a Base64-encoded format: VTT (for captioning) and plain text. Steps to manually decode this in a text editor have been provided under the workflow documentation. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        Norderio.Partner.Api.Client.Transcription.Model.GetTranscription200Response GetTranscription(Guid evidenceId, Guid agencyId);

        /// <summary>
        /// Get twenty-five (25) words of a transcription, three entries (<25 words) prior to the queried timestamp, and the full transcription as downloadable VTT and text files. Formatting is not maintained in downloading, as these files are used for search and captioning purposes, not copying full transcriptions. 
        /// </summary>
        /// <remarks>
        /// This endpoint returns two formats of the transcription in a Base64-encoded format: VTT (for captioning) and plain text. Steps to manually decode this in a text editor have been provided under the workflow documentation. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        ApiResponse<Norderio.Partner.Api.Client.Transcription.Model.GetTranscription200Response> GetTranscriptionWithHttpInfo(Guid evidenceId, Guid agencyId);
        /// <remarks>
        /// The call will provide a full transcription as a JSON to provide timestamps for speech. We recommend at least 30 seconds to one minute of delta between queries when retrieving an in-progress transcription. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        Norderio.Partner.Api.Client.Transcription.Model.GetTranscriptionStatus200Response GetTranscriptionStatus(Guid evidenceId, Guid agencyId);

        /// <remarks>
        /// The call will provide a full transcription as a JSON to provide timestamps for speech. We recommend at least 30 seconds to one minute of delta between queries when retrieving an in-progress transcription. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        ApiResponse<Norderio.Partner.Api.Client.Transcription.Model.GetTranscriptionStatus200Response> GetTranscriptionStatusWithHttpInfo(Guid evidenceId, Guid agencyId);
        #endregion Synchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <summary>
        /// Get twenty-five (25) words of a transcription, three entries (<25 words) prior to the queried timestamp, and the full transcription as downloadable VTT and text files. Formatting is not maintained in downloading, as these files are used for search and captioning purposes, not copying full transcriptions.
        /// </summary>
        /// <remarks>
        /// This endpoint returns two formats of the transcription in a Base64-encoded format: VTT (for captioning) and plain text. Steps to manually decode this in a text editor have been provided under the workflow documentation. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Transcription.Model.GetTranscription200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Transcription.Model.GetTranscription200Response> GetTranscriptionAsync(Guid evidenceId, Guid agencyId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get twenty-five (25) words of a transcription, three entries (<25 words) prior to the queried timestamp, and the full transcription as downloadable VTT and text files. Formatting is not maintained in downloading, as these files are used for search and captioning purposes, not copying full transcriptions. 
        /// </summary>
        /// <remarks>
        /// This endpoint returns two formats of the transcription in a Base64-encoded format: VTT (for captioning) and plain text. Steps to manually decode this in a text editor have been provided under the workflow documentation. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetTranscription200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<Norderio.Partner.Api.Client.Transcription.Model.GetTranscription200Response>> GetTranscriptionWithHttpInfoAsync(Guid evidenceId, Guid agencyId, CancellationToken cancellationToken = default);
        /// <remarks>
        /// The call will provide a full transcription as a JSON to provide timestamps for speech. We recommend at least 30 seconds to one minute of delta between queries when retrieving an in-progress transcription. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Norderio.Partner.Api.Client.Transcription.Model.GetTranscriptionStatus200Response</returns>
        System.Threading.Tasks.Task<Norderio.Partner.Api.Client.Transcription.Model.GetTranscriptionStatus200Response> GetTranscriptionStatusAsync(Guid evidenceId, Guid agencyId, CancellationToken cancellationToken = default);

        /// <remarks>
        /// The call will provide a full transcription as a JSON to provide timestamps for speech. We recommend at least 30 seconds to one minute of delta between queries when retrieving an in-progress transcription. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (GetTranscriptionStatus200Response)</returns>
        System.Threading.Tasks.Task<ApiResponse<Norderio.Partner.Api.Client.Transcription.Model.GetTranscriptionStatus200Response>> GetTranscriptionStatusWithHttpInfoAsync(Guid evidenceId, Guid agencyId, CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IDiscoverApi : IDiscoverApiSync, IDiscoverApiAsync
    {

    }
}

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
    public interface IManageApiSync : IApiAccessor
    {
        #region Synchronous Operations
        /// <remarks>
        /// This request indicates to the transcription service that a specific point of evidence should be processed and transcribed. Note that media not yet uploaded from the device will nonetheless be accepted for processing. It is advised that uploads and transcription requests be sent efficiently in order to reduce opportunities for miscommunications. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        void SubmitTranscriptionRequest(Guid evidenceId, Guid agencyId, Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default(Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest));

        /// <remarks>
        /// This request indicates to the transcription service that a specific point of evidence should be processed and transcribed. Note that media not yet uploaded from the device will nonetheless be accepted for processing. It is advised that uploads and transcription requests be sent efficiently in order to reduce opportunities for miscommunications. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        ApiResponse<object> SubmitTranscriptionRequestWithHttpInfo(Guid evidenceId, Guid agencyId, Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default(Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest));
        #endregion Synchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApiAsync : IApiAccessor
    {
        #region Asynchronous Operations
        /// <remarks>
        /// This request indicates to the transcription service that a specific point of evidence should be processed and transcribed. Note that media not yet uploaded from the device will nonetheless be accepted for processing. It is advised that uploads and transcription requests be sent efficiently in order to reduce opportunities for miscommunications. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="submitTranscriptionRequestRequest">Specific language to instruct transcription in, as well as notes for comments or context as to why the transcription is being requested. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of void</returns>
        System.Threading.Tasks.Task SubmitTranscriptionRequestAsync(Guid evidenceId, Guid agencyId, Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default(Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest), CancellationToken cancellationToken = default);

        /// <remarks>
        /// This request indicates to the transcription service that a specific point of evidence should be processed and transcribed. Note that media not yet uploaded from the device will nonetheless be accepted for processing. It is advised that uploads and transcription requests be sent efficiently in order to reduce opportunities for miscommunications. 
        /// </remarks>
        /// <exception cref="Norderio.Partner.Api.Client.Shared.ApiException">Thrown when fails to make API call</exception>
        /// <param name="evidenceId">Identifier of the evidence to which the transcription belongs</param>
        /// <param name="agencyId">Identifier of the agency to which the evidence belongs</param>
        /// <param name="submitTranscriptionRequestRequest">Specific language to instruct transcription in, as well as notes for comments or context as to why the transcription is being requested. (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse</returns>
        System.Threading.Tasks.Task<ApiResponse<object>> SubmitTranscriptionRequestWithHttpInfoAsync(Guid evidenceId, Guid agencyId, Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest submitTranscriptionRequestRequest = default(Norderio.Partner.Api.Client.Transcription.Model.SubmitTranscriptionRequestRequest), CancellationToken cancellationToken = default);
        #endregion Asynchronous Operations
    }

    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IManageApi : IManageApiSync, IManageApiAsync
    {

    }
}

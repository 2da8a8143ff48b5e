/*
 * Adds one higher-level call to the asynchronous upload interface, which takes an agency and an
 * upload request and returns an upload response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    public interface IUploadStoreApiExtendedAsync : IUploadStoreApiAsync
    {
        /// <summary>
        /// Only the agency and request are required; progress, ingestion key and cancellation token
        /// all default when omitted.
        /// </summary>
        Task<UploadEvidenceResponse> UploadEvidenceAsync(Guid agencyId, UploadEvidenceRequest uploadRequest, IProgress<long>? progress = default, Guid? ingestionKey = default, CancellationToken cancellationToken = default);
    }
}

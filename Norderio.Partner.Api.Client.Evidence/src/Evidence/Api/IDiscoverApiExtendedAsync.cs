using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Extends the discover operations with download helpers
    /// </summary>
    public interface IDiscoverApiExtendedAsync : IDiscoverApiAsync, IApiAccessor
    {
        /// <summary>
        /// Check whether an evidence may be downloaded
        /// </summary>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of bool</returns>
        System.Threading.Tasks.Task<bool> CheckDownloadPermissionAsync(Guid agencyId, Guid evidenceId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Download an evidence file into a stream
        /// </summary>
        /// <param name="agencyId"></param>
        /// <param name="evidenceId">Internal id which uniquely identifies the evidence</param>
        /// <param name="fileId">Internal id which uniquely identifies the file associated with the evidence</param>
        /// <param name="outputStream">Stream that receives the file content</param>
        /// <param name="progress">Progress receiver</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of string</returns>
        System.Threading.Tasks.Task<string> DownloadEvidenceFileAsync(Guid agencyId, Guid evidenceId, Guid fileId, Stream outputStream, IProgress<double> progress, CancellationToken cancellationToken = default);
    }
}

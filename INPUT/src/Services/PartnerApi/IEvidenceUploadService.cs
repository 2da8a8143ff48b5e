/*
 * Upload items can be queued in bulk, or a single item can be uploaded with cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Services.PartnerApi;

public interface IEvidenceUploadService
{
    void Enqueue(IEnumerable<UploadItem> uploadItems);
    Task Upload(UploadItem upload, CancellationToken token);
}

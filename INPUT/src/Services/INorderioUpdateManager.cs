/*
 * Update workflow in which the check yields an update that may be null. That update object is then
 * passed to the download, which takes an optional int progress callback, and to the
 * apply-and-restart call.
 */
using System;
using System.Threading.Tasks;

namespace INPUT.Services;

public interface INorderioUpdateManager
{
    Task<IApplicationUpdate?> CheckForUpdatesAsync();
    Task DownloadUpdateAsync(IApplicationUpdate updateToDownload, Action<int>? onProgress = null);
    void ApplyUpdateAndRestart(IApplicationUpdate update);
}

/*
 * Adds flag checks on remote download statuses.
 */
namespace INPUT.ViewModels.Nodes;

public static class RemoteDownloadStatusesExt
{
    public static bool HasFailure(this RemoteNodeDownloadStatuses statuses)
    {
        // Complete alone gives true, Complete with Success gives false, and Success without
        // Complete gives false.
        return statuses.HasFlag(RemoteNodeDownloadStatuses.Complete)
            && !statuses.HasFlag(RemoteNodeDownloadStatuses.Success);
    }

    public static bool IsActiveOrPending(this RemoteNodeDownloadStatuses statuses)
    {
        return statuses.HasFlag(RemoteNodeDownloadStatuses.Active)
            || statuses.HasFlag(RemoteNodeDownloadStatuses.Pending);
    }
}

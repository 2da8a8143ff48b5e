/*
 * Bit flags for a remote node's download state. Success combines the file, transcript and form
 * flags: 4 | 8 | 16 = 28.
 */
namespace INPUT.ViewModels.Nodes;

[Flags]
public enum RemoteNodeDownloadStatuses
{
    None = 0,
    Active = 1 << 0,
    Pending = 1 << 1,
    FileSuccess = 1 << 2,
    TranscriptSuccess = 1 << 3,
    FormSuccess = 1 << 4,
    Complete = 1 << 5,

    Success = FileSuccess | TranscriptSuccess | FormSuccess,
}

/*
 * Metadata load outcomes and stages; the zero default is None, not Pending.
 */
namespace INPUT.Lib.Models;

public enum MetadataLoadStatus
{
    None,
    Success,
    SuccessDeferredLoad,
    Fail,
    MetadataOnly,
    Pending,
    NotRequired,
    ProvidedViaNode,
    Stale,
}

/*
 * How seeking locates frames; the zero default is Unknown, not Time.
 */
namespace INPUT.Lib.Models;

public enum SeekMode
{
    Unknown,
    Time,
    Bytes,
    Manual,
}

/*
 * Lists index kinds, with Unknown as the zero default, kept apart from None.
 */
namespace INPUT.Models;

public enum IndexType
{
    Unknown,
    Fast,
    Slow,
    None,
}

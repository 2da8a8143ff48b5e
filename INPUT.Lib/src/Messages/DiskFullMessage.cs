/*
 * Empty message type carrying no data; only its type distinguishes it.
 */
namespace INPUT.Lib.Messages;

public class DiskFullMessage
{
}

/*
 * Settable flag marking whether date-times are in UTC.
 */
namespace INPUT.Lib.NodeData;

public interface IHaveIsUtcDateTime
{
    bool IsUtcDateTime { get; set; }
}

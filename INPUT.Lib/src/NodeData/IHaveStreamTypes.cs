/*
 * Exposes a sequence of StreamTypes values for the implementer.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public interface IHaveStreamTypes
{
    IEnumerable<StreamTypes> StreamTypes { get; }
}

/*
 * Generic hook for pushing a new value of type T.
 */
namespace INPUT.Lib.NodeData;

public interface IUpdateSource<T>
{
    void UpdateValue (T value);
}

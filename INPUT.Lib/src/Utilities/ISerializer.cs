/*
 * Contract for converting objects to and from strings; deserializing may yield null.
 */
namespace INPUT.Lib.Utilities;

public interface ISerializer
{
    string Serialize<T>(T obj);

    T? Deserialize<T>(string data);

    void IgnoreType<T>();
}

/*
 * Writes and reads plain JSON through Newtonsoft.Json with no embedded type names and no $id/$ref
 * markers, so output reads back into whatever type the caller names. IgnoreType is unsupported and
 * throws.
 */
using System;
using System.IO;
using System.Text;
using INPUT.Lib.Utilities;
using Newtonsoft.Json;

namespace INPUT.Lib.Serialization;

public class BasicJsonSerializer : ISerializer
{
    public static void Serialize<T>(T? data, Stream stream)
    {
        Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.Create(GetSettings());
        serializer.Formatting = Formatting.Indented;

        // Passing true for leaveOpen means disposing the writer flushes the indented JSON but
        // leaves the caller's stream open.
        using (StreamWriter writer = new(stream, Encoding.UTF8, 4096, true))
        {
            serializer.Serialize(writer, data);
        }
    }

    public string Serialize<T>(T obj) =>
        JsonConvert.SerializeObject(obj, GetSettings());

    public T? Deserialize<T>(string data) =>
        JsonConvert.DeserializeObject<T>(data, GetSettings());

    public void IgnoreType<T>()
    {
        throw new NotImplementedException("This serializer explicitly does not serialize by types.");
    }

    private static JsonSerializerSettings GetSettings()
    {
        return new()
        {
            TypeNameHandling = TypeNameHandling.None,
            PreserveReferencesHandling = PreserveReferencesHandling.None,
        };
    }
}

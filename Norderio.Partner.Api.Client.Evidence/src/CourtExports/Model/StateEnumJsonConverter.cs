using System.Text.Json;

namespace Norderio.Partner.Api.Client.CourtExports.Model;

/// <summary>
/// A System.Text.Json converter for <see cref="CourtExportRequestAttributes.StateEnum" />: the value is its name in lower case.
/// </summary>
internal class StateEnumJsonConverter : System.Text.Json.Serialization.JsonConverter<CourtExportRequestAttributes.StateEnum>
{
    public override CourtExportRequestAttributes.StateEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => Enum.Parse<CourtExportRequestAttributes.StateEnum>(reader.GetString(), ignoreCase: true);

    public override void Write(Utf8JsonWriter writer, CourtExportRequestAttributes.StateEnum value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString().ToLowerInvariant());
}

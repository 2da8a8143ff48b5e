/*
 * JSON serializer that embeds type names and object references so object graphs, cycles included,
 * read back as their runtime types. Each call builds fresh settings from the injected contract
 * resolver and the converter list. That list starts with a string-enum converter and grows through
 * IgnoreType, so a type ignored later affects only later calls. On reading, ProjectTypeBinder maps
 * names of old INPUT.Lib drawing and subtitle types to Norderio types. Any other name is resolved
 * normally and rejected unless its assembly passes an allow list.
 */
using System;
using System.Collections.Generic;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace INPUT.Lib.Serialization;

public class JsonSerializer : ISerializer
{
    /// <summary>
    /// StringEnumConverter writes enums as their names rather than numbers.
    /// </summary>
    private readonly List<JsonConverter> _Converters = [new StringEnumConverter()];
    private readonly IContractResolver _ContractResolver;

    public JsonSerializer(IContractResolver contractResolver)
    {
        _ContractResolver = contractResolver ?? throw new ArgumentNullException(nameof(contractResolver));
    }

    public virtual string Serialize<T>(T obj) =>
        JsonConvert.SerializeObject(obj, GetSettings());

    public virtual T? Deserialize<T>(string data) =>
        JsonConvert.DeserializeObject<T>(data, GetSettings());

    /// <summary>
    /// Adds a converter rather than a setting, so it covers T and every type assignable to T.
    /// Calling it twice for the same T adds a second converter.
    /// </summary>
    public void IgnoreType<T>() =>
        _Converters.Add(new IgnoreTypeConverter<T>());

    private JsonSerializerSettings GetSettings()
    {
        JsonSerializerSettings settings = new()
        {
            TypeNameHandling = TypeNameHandling.All,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            ContractResolver = _ContractResolver,
            MaxDepth = 128,
            SerializationBinder = new ProjectTypeBinder(),
        };

        settings.Converters.AddRange(_Converters);

        return settings;
    }

    /// <summary>
    /// Matches values of T and any assignable type when writing, and WriteJson emits nothing for
    /// them. CanRead has no setter, so it stays false and Json.NET does not use this converter when
    /// reading.
    /// </summary>
    private class IgnoreTypeConverter<T> : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object? value, Newtonsoft.Json.JsonSerializer serializer)
        {
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, Newtonsoft.Json.JsonSerializer serializer) =>
            throw new NotImplementedException();

        public override bool CanConvert(Type objectType) =>
            typeof(T).IsAssignableFrom(objectType);

        public override bool CanRead { get; }
    }

    public class ProjectTypeBinder : DefaultSerializationBinder
    {
        private const string InputLib = "INPUT.Lib";

        /// <summary>
        /// A mapped name returns at once and skips the allow-list check. Every other name goes
        /// through the default binder and then IsAllowedType, and a disallowed type raises
        /// JsonSerializationException.
        /// </summary>
        public override Type BindToType(string? assemblyName, string typeName)
        {
            if (assemblyName == InputLib)
            {
                switch (typeName)
                {
                    case $"{InputLib}.Ffmpeg.Filters.SubtitleAlignment":
                        return typeof(Norderio.Ffmpeg.Filters.SubtitleAlignment);
                    case $"{InputLib}.Models.Drawing.Color":
                        return typeof(Norderio.Ffmpeg.Models.Color);
                    case $"{InputLib}.Models.Drawing.Point":
                        return typeof(Norderio.Ffmpeg.Models.Point);
                    case $"{InputLib}.Models.Drawing.Size":
                        return typeof(Norderio.Ffmpeg.Models.Size);
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Color, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Color?);
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Point, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Point?);
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Size, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Size?);
                    case $"System.Collections.Generic.List`1[[INPUT.Lib.Models.Drawing.Point, {InputLib}]]":
                        return typeof(List<Norderio.Ffmpeg.Models.Point>);
                }
            }
            else
            {
                // Nullable and List wrappers around the old drawing types are redirected here too,
                // whatever assembly name accompanies them.
                switch (typeName)
                {
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Color, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Color?);
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Point, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Point?);
                    case $"System.Nullable`1[[{InputLib}.Models.Drawing.Size, {InputLib}]]":
                        return typeof(Norderio.Ffmpeg.Models.Size?);
                    case $"System.Collections.Generic.List`1[[INPUT.Lib.Models.Drawing.Point, {InputLib}]]":
                        return typeof(List<Norderio.Ffmpeg.Models.Point>);
                }
            }

            Type type = base.BindToType(assemblyName, typeName);

            if (!IsAllowedType(type))
            {
                throw new JsonSerializationException($"Type '{typeName}' is not allowed.");
            }

            return type;
        }

        /// <summary>
        /// Arrays are judged by their element type and closed generics by every type argument,
        /// recursively, before the type's own assembly is checked. For example, a Nullable of a
        /// Norderio type passes only because both the framework assembly holding Nullable and the
        /// Norderio prefix are allowed.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowedType(type.GetElementType()!);
            }

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowedType(argument))
                    {
                        return false;
                    }
                }
            }

            // Names are compared by ordinal prefix, so any assembly named INPUT… or Norderio… is
            // accepted. OpenCvSharp and WindowsBase must match exactly.
            string name = type.Assembly.GetName().Name ?? string.Empty;

            return type.Assembly == typeof(object).Assembly
                || type.Assembly == typeof(Queue<>).Assembly
                || type.Assembly == typeof(System.Collections.ObjectModel.ObservableCollection<>).Assembly
                || name.StartsWith("INPUT", StringComparison.Ordinal)
                || name.StartsWith("Norderio", StringComparison.Ordinal)
                // Lightboard points (OpenCvSharp.Point2f) and camera-match point arrays (System.Windows.Point)
                || name is "OpenCvSharp" or "WindowsBase";
        }
    }
}

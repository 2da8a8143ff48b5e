/*
 * Converts a map annotation view model into a flat, JSON-friendly record and rebuilds a new view
 * model from it. The converting constructor copies the shared fields, then the fields of each
 * concrete annotation kind, chosen by pattern matching. Load picks the class from the stored Type
 * name and writes the values back in the same groups. Filters are written into FiltersJson with
 * embedded type names, and a restricted binder checks every type named in that JSON when it is
 * read back. Only FiltersJson is serialized, so Filters is empty on any instance that came from
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using INPUT.Lib.Extensions;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace INPUT.ViewModels.Mapping.ProjectMap;

public record AnnotationDto
{
    /// <summary>
    /// TypeNameHandling.All writes a type name for every object, so filter subclasses keep their
    /// concrete type on round trip; the binder then limits which named types may be created on
    /// read.
    /// </summary>
    private static JsonSerializerSettings SerializerSettings { get; } = new()
    {
        TypeNameHandling = TypeNameHandling.All,
        SerializationBinder = new FilterTypeBinder()
    };

    private sealed class FilterTypeBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string? assemblyName, string typeName)
        {
            var type = base.BindToType(assemblyName, typeName);
            // A rejected type throws instead of returning null, which aborts the whole FiltersJson
            // deserialization.
            if (!IsAllowed(type))
            {
                throw new JsonSerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so string[] passes and object[] does not.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType()!);
            }
            if (type.IsGenericType)
            {
                var ns = type.GetGenericTypeDefinition().Namespace;
                // A generic definition must come from the two collection namespaces, be a value
                // type, or live in the filter assembly. Every type argument is then checked
                // recursively. For example, List<AnnotationFilterViewModel> passes on both counts,
                // while Dictionary<string, Type> fails on its Type argument.
                if (ns != "System.Collections.Generic" && ns != "System.Collections.ObjectModel" && !type.IsValueType
                    && type.Assembly != typeof(AnnotationFilterViewModel).Assembly)
                {
                    return false;
                }
                return Array.TrueForAll(type.GetGenericArguments(), IsAllowed);
            }
            return type.IsValueType || type == typeof(string) || type.Assembly == typeof(AnnotationFilterViewModel).Assembly;
        }
    }

    /// <summary>
    /// Json.NET builds the record through this constructor and then sets the remaining init
    /// properties by name.
    /// </summary>
    [JsonConstructor]
    public AnnotationDto(string type, double left, double top, bool isVisible, Color? foregroundColor, double thickness)
    {
        Type = type;
        Left = left;
        Top = top;
        IsVisible = isVisible;
        ForegroundColor = foregroundColor;
        Thickness = thickness;
    }

    public string? Type { get; init; }
    public double Left { get; init; }
    public double Top { get; init; }
    public bool IsVisible { get; init; }
    public Color? ForegroundColor { get; init; }
    public double Thickness { get; init; }

    public double? Width { get; init; }
    public double? Height { get; init; }

    /// <summary>
    /// Defaults to empty so Load never sees a null list for kinds that store no points.
    /// </summary>
    public IReadOnlyList<Point> Points { get; init; } = [];

    public string? Text { get; init; }
    public double? FontSize { get; init; }
    public Color? BackgroundColor { get; init; }

    public double? FillOpacity { get; init; }
    public Color? FillColor { get; init; }

    /// <summary>
    /// Only filled by the converting constructor; FiltersJson is what persists.
    /// </summary>
    [JsonIgnore] public List<AnnotationFilterViewModel> Filters { get; } = [];
    public string? FiltersJson { get; set; }

    public IReadOnlyList<AnnotationKeyFrame> KeyFrames { get; init; } = [];


    /// <summary>
    /// Type stores the runtime class name, which must match one of the names in Load's switch.
    /// </summary>
    public AnnotationDto(MapAnnotationViewModel annotation) : this(annotation.GetType().Name, annotation.Left,
                                                                    annotation.Top, annotation.IsVisible, annotation.ForegroundColor,
                                                                    annotation.Thickness)
    {
        if (annotation is ISizedAnnotation s)
        {
            Width = s.Width;
            Height = s.Height;
        }

        switch (annotation)
        {
            case TextAnnotation textAnnotation:
                Text = textAnnotation.Text;
                FontSize = textAnnotation.FontSize;
                BackgroundColor = textAnnotation.BackgroundColor;
                break;

            case PolygonAnnotation polygonAnnotation:
                FillOpacity = polygonAnnotation.FillOpacity;
                FillColor = polygonAnnotation.FillColor;
                // The spread builds a new list, so later edits to the live polygon do not change
                // this snapshot.
                Points = [.. polygonAnnotation.Points];
                break;

            case PenAnnotation penAnnotation:
                Points = [.. penAnnotation.Points];
                break;

            case ArrowAnnotation arrowAnnotation:
                // Arrow endpoints are stored as exactly two points, start first; Load reads them
                // back in that order.
                Points = [new Point(arrowAnnotation.X1, arrowAnnotation.Y1), new Point(arrowAnnotation.X2, arrowAnnotation.Y2)];
                break;
        }

        if (annotation is DynamicAnnotation dynamicAnnotation)
        {
            KeyFrames = [.. dynamicAnnotation.GetCurrentKeyFrames()];
        }

        if (annotation is IHasAnnotationFilters hasAnnotationFilters)
        {
            var filters = hasAnnotationFilters.Filters;

            // A null or empty filter list leaves FiltersJson null, so Load adds no filters.
            if (filters is not null && filters.Count > 0)
            {
                Filters = [.. filters];
                FiltersJson = JsonConvert.SerializeObject(Filters, SerializerSettings);
            }
        }
    }

    public MapAnnotationViewModel Load()
    {
        // Only these six class names are recognized; any other value, including null, throws.
        MapAnnotationViewModel annotation = Type switch
        {
            nameof(TextAnnotation) => new TextAnnotation(),
            nameof(PolygonAnnotation) => new PolygonAnnotation(),
            nameof(PenAnnotation) => new PenAnnotation(),
            nameof(EllipseAnnotation) => new EllipseAnnotation(),
            nameof(RectangleAnnotation) => new RectangleAnnotation(),
            nameof(ArrowAnnotation) => new ArrowAnnotation(),
            _ => throw new InvalidOperationException("Unknown annotation type: " + Type),
        };

        annotation.Left = Left;
        annotation.Top = Top;
        annotation.ForegroundColor = ForegroundColor;
        annotation.IsVisible = IsVisible;
        annotation.Thickness = Thickness;

        if (annotation is ISizedAnnotation sized)
        {
            // A missing size keeps the new instance's default instead of writing zero.
            sized.Width = Width ?? sized.Width;
            sized.Height = Height ?? sized.Height;
        }

        switch (annotation)
        {
            case TextAnnotation textAnnotation:
                // Text is assigned even when null, unlike the other optional text fields.
                textAnnotation.Text = Text;
                textAnnotation.FontSize = FontSize ?? textAnnotation.FontSize;
                textAnnotation.BackgroundColor = BackgroundColor ?? textAnnotation.BackgroundColor;
                break;

            case PenAnnotation penAnnotation:
                // The pen receives this record's list reference, while the polygon below appends
                // copies into its own existing list.
                penAnnotation.Points = Points;
                break;

            case PolygonAnnotation polygonAnnotation:
                polygonAnnotation.Points.AddRange(Points);
                polygonAnnotation.FillColor = FillColor ?? polygonAnnotation.FillColor;
                polygonAnnotation.FillOpacity = FillOpacity ?? polygonAnnotation.FillOpacity;
                break;

            case ArrowAnnotation arrowAnnotation:
                // Any count other than two leaves the arrow at its default coordinates.
                if (Points is { Count: 2 } yes)
                {
                    var start = yes[0];
                    var end = yes[1];

                    arrowAnnotation.X1 = start.X;
                    arrowAnnotation.Y1 = start.Y;
                    arrowAnnotation.X2 = end.X;
                    arrowAnnotation.Y2 = end.Y;
                }
                break;
        }

        if (annotation is IHasAnnotationFilters hasAnnotationFilters)
        {
            // A disallowed type name throws from the binder. A result that is not a sequence of
            // filters is silently skipped.
            if (FiltersJson is not null &&
                JsonConvert.DeserializeObject(FiltersJson, SerializerSettings) is IEnumerable<AnnotationFilterViewModel> loadedFilters)
            {
                hasAnnotationFilters.Filters.AddRange(loadedFilters);
            }
        }

        if (annotation is DynamicAnnotation dynamicAnnotation)
        {
            dynamicAnnotation.SetKeyFrames(KeyFrames);
        }

        return annotation;
    }
}

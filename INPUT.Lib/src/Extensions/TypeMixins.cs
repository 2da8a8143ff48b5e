/*
 * Reflection helpers for type compatibility, which the execution data store uses for its typed
 * lookups, and for reading a type's description, default value and localization attribute.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace INPUT.Lib.Extensions;

public static class TypeMixins
{
    public static bool Implements<T>(this Type type)
    {
        return type.Implements(typeof(T));
    }

    public static bool Implements(this Type type, Type targetType)
    {
        ArgumentNullException.ThrowIfNull(type);
        ArgumentNullException.ThrowIfNull(targetType);

        // True for the same type, a subclass, or an implemented interface. For example, List<int>
        // implements IList<int> and object, but IList<int> does not implement List<int>.
        return type == targetType || type.IsSubclassOf(targetType) || type.GetInterfaces().Contains(targetType);
    }

    /// <summary>
    /// Gets all types that this type implements or inherits from.
    /// </summary>
    /// <param name="type">The type to check.</param>
    /// <returns>An enumerable of all types that this type is or derives from.</returns>
    public static IEnumerable<Type> GetAllImplementedTypes(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type);

        // Walks the class chain first, from the type itself up to object, then yields its
        // interfaces. An interface has a null BaseType, so its chain holds only itself.
        for (var current = type; current != null; current = current.BaseType)
        {
            yield return current;
        }

        foreach (var iface in type.GetInterfaces())
        {
            yield return iface;
        }
    }

    public static string? GetDescription(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type);

        var value = type.GetCustomAttribute<DescriptionAttribute>()?.Description;

        return value;
    }

    public static object? GetDefaultValue(this Type type)
    {
        if (type.IsValueType)
        {
            // Value types get a boxed zero-initialized instance, for example 0 for int or false
            // for bool; reference types get null.
            return Activator.CreateInstance(type);
        }

        return null;
    }

    public static LocalizationKey? GetLocalization(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type);

        // Returns null when the type carries no LocalizationAttribute.
        var localization = type.GetCustomAttribute<LocalizationAttribute>();
        if (localization is not null)
        {
            return localization.LocalizationKey;
        }

        return null;
    }
}

using System.ComponentModel;
using System.Reflection;
using INPUT.Common.ComponentModel;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Extensions to help enums.
/// </summary>
public static class EnumMixins
{
    /// <summary>
    /// Gets the <see cref="DescriptionAttribute"/> from the enum value or the name of the enum otherwise.
    /// </summary>
    /// <param name="value">The enum value.</param>
    /// <returns>The <see cref="DescriptionAttribute"/> value or the enum name.</returns>
    public static string GetDescription(this Enum value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Falls back to the member name when no DescriptionAttribute exists.
        return GetEnumAttributeValue<DescriptionAttribute>(value, x => x.Description) ?? value.ToString();
    }

    /// <summary>
    /// Gets the <see cref="ValueAttribute"/> from the enum value or <c>null</c> otherwise.
    /// </summary>
    /// <param name="value">The enum value.</param>
    /// <returns>The <see cref="ValueAttribute"/> value or <c>null</c>.</returns>
    public static string GetValue(this Enum value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Returns null when the member has no ValueAttribute; the ! only silences the nullable
        // warning.
        return GetEnumAttributeValue<ValueAttribute>(value, x => x.Value)!;
    }

    /// <summary>
    /// Gets a value from the first <typeparamref name="TAttribute"/> of the enum value or default otherwise.
    /// </summary>
    /// <typeparam name="TAttribute">The type of attribute.</typeparam>
    /// <typeparam name="TValue">The type of value.</typeparam>
    /// <param name="value">The enum value.</param>
    /// <param name="valueAccessor">The function to access the value from the attribute.</param>
    /// <returns>The specified value or default.</returns>
    public static TValue? GetEnumAttributeValue<TAttribute, TValue>(Enum value, Func<TAttribute, TValue?> valueAccessor)
        where TAttribute : Attribute
    {
        ArgumentNullException.ThrowIfNull(value);
        ArgumentNullException.ThrowIfNull(valueAccessor);

        // Combined flags or undefined values format as "A, B" or as a number. That text matches no
        // field, so they return default.
        var field = value.GetType().GetField(value.ToString());

        if (field is null)
        {
            return default;
        }

        // Only attributes declared directly on the field are read, and only the first one is used.
        var attribs = (TAttribute[])field.GetCustomAttributes(typeof(TAttribute), false);

        if (attribs.Length > 0)
        {
            return valueAccessor(attribs[0]);
        }

        return default;
    }

    private static string? GetEnumAttributeValue<TAttribute>(Enum value, Func<TAttribute, string?> valueAccessor)
        where TAttribute : Attribute
    {
        return GetEnumAttributeValue<TAttribute, string>(value, valueAccessor);
    }

    /// <summary>
    /// Gets an enum from a description.
    /// </summary>
    /// <param name="description">The description text to lookup.</param>
    /// <typeparam name="T">The type of enum.</typeparam>
    /// <returns>An enum from the <paramref name="description"/>.</returns>
    public static T GetEnumFromDescription<T>(this string description)
        where T : struct, Enum
    {
        // With no match, FirstOrDefault gives default(T), the zero value, which cannot be told
        // apart from a real member with value zero. Duplicate descriptions resolve to the first in
        // GetValues order.
        return Enum.GetValues<T>().FirstOrDefault(x => string.Equals(x.GetDescription(), description, StringComparison.Ordinal));
    }

    /// <summary>
    /// Gets an enum from a value.
    /// </summary>
    /// <param name="val">The value text to lookup.</param>
    /// <param name="ignoreCase">If <c>true</c>, ignore the case of the lookup.</param>
    /// <typeparam name="T">The type of enum.</typeparam>
    /// <returns>An enum from the <paramref name="val"/>.</returns>
    public static T GetEnumFromValue<T>(this string val, bool ignoreCase = false)
        where T : struct, Enum
    {
        return Enum.GetValues<T>().FirstOrDefault(x => string.Equals(x.GetValue(), val, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
    }
}

/*
 * Reads attribute values declared on enum members through reflection, so an enum value can be
 * shown by its DescriptionAttribute text, or by its ToString text when it has none.
 */
using System.ComponentModel;
using System.Reflection;

namespace Norderio.Ffmpeg.Extensions.Internal
{
    internal static class EnumMixins
    {
        internal static string GetDescription(this Enum value)
        {
            ArgumentNullException.ThrowIfNull(value);

            // A null from the lookup, whether from no matching field or no attribute, falls back
            // to the ToString text.
            return GetEnumAttributeValue<DescriptionAttribute>(value, x => x.Description) ?? value.ToString();
        }

        public static TValue? GetEnumAttributeValue<TAttribute, TValue>(Enum value, Func<TAttribute, TValue> valueAccessor)
            where TAttribute : Attribute
        {
            ArgumentNullException.ThrowIfNull(value);
            ArgumentNullException.ThrowIfNull(valueAccessor);

            // The field is looked up by the ToString text, so a value that is not a single named
            // member, such as a flag combination or an undefined number, finds no field and yields
            // default.
            var memInfo = value
                .GetType()
                .GetField(value.ToString());
            if (memInfo is null)
            {
                return default;
            }

            // Inherited attributes are not searched, and only the first match is read.
            var attributes = (TAttribute[])memInfo.GetCustomAttributes(typeof(TAttribute), false);
            if (attributes.Length > 0)
            {
                return valueAccessor.Invoke(attributes[0]);
            }

            return default;
        }

        private static string? GetEnumAttributeValue<TAttribute>(Enum value, Func<TAttribute, string> valueAccessor)
            where TAttribute : Attribute
        {
            return GetEnumAttributeValue<TAttribute, string>(value, valueAccessor);
        }
    }
}

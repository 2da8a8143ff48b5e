using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace INPUT.Migrations;

internal static class XDocumentMixins
{
    /// <summary>
    /// Reads one setting of an earlier version's user.config
    /// (<c>&lt;setting name="Key"&gt;&lt;value&gt;…&lt;/value&gt;&lt;/setting&gt;</c>) as <typeparamref name="T"/>;
    /// false when the setting is absent or its value does not convert.
    /// </summary>
    public static bool TryGetValue<T>(this XDocument document, string name, [MaybeNullWhen(false)] out T value)
    {
        var element = document.Descendants("setting").FirstOrDefault(x => (string?)x.Attribute("name") == name)?.Element("value");
        if (element is not null)
        {
            try
            {
                value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(element.Value)!;
                return true;
            }
            catch (Exception ex) when (ex is FormatException or ArgumentException or NotSupportedException)
            {
            }
        }

        value = default;
        return false;
    }
}

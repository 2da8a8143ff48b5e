/*
 * Attaches a Guid to a field, built from a string, from the eleven numeric parts of a Guid, or
 * left as Guid.Empty.
 */
using System;

namespace INPUT.UsbMonitor;

[AttributeUsage(AttributeTargets.Field)]
internal class EnumGuidAttribute : Attribute
{
    public EnumGuidAttribute()
    {
        Guid = Guid.Empty;
    }

    public EnumGuidAttribute(uint a, ushort b, ushort c, byte d, byte e, byte f, byte g, byte h, byte i, byte j, byte k)
    {
        Guid = new Guid(a, b, c, d, e, f, g, h, i, j, k);
    }
    public EnumGuidAttribute(string guid)
    {
        // new Guid(string) throws FormatException on text it cannot parse.
        Guid = new Guid(guid);
    }

    public Guid Guid { get; private set; }
}

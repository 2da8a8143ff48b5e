/*
 * A single named timestamp element, as listed under accessInfo.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using INPUT.Lib.Cellebrite.Enumerations;

namespace INPUT.Lib.Cellebrite;

[XmlRoot(ElementName = "timestamp", Namespace = "http://pa.cellebrite.com/report/2.0")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Need to allow this to be INPUT inted by XmlSerializer, Don't ask why")]
public class Timestamp
{
    public Timestamp()
    {
    }

    /// <summary>
    /// The name is the enum member's identifier; for example, TimestampType.ModifyTime gives
    /// "ModifyTime". The "s" format writes year-month-day, T, then hour:minute:second with no
    /// fraction and no offset, so the value's offset is lost from the text.
    /// </summary>
    internal Timestamp(DateTimeOffset date, TimestampType timestampType)
    {
        Name = $"{timestampType}";
        Text = date.ToString("s");
    }

    [XmlAttribute(AttributeName = "name")]
    public string? Name { get; set; }

    [XmlText]
    public string? Text { get; set; }
}

// Stand-in for the Portable.Licensing package (not served here): only the members INPUT uses.
using System.Globalization;
using System.Xml.Linq;
using Portable.Licensing.Validation;

namespace Portable.Licensing;

/// <summary>Kind of licence.</summary>
public enum LicenseType
{
    Trial = 1,
    Standard = 2
}

/// <summary>
/// A signed licence read from its XML form: Id, Type, Expiration (RFC 1123), LicenseAttributes,
/// ProductFeatures and a base64 ECDSA (SHA-256, DER) Signature over the rest of the document.
/// </summary>
public class License
{
    private readonly XElement _Xml;

    private License(XElement xml)
    {
        _Xml = xml;
        AdditionalAttributes = new LicenseAttributes(xml, "LicenseAttributes", "Attribute");
        ProductFeatures = new LicenseAttributes(xml, "ProductFeatures", "Feature");
    }

    /// <summary>Reads a licence from its XML text; text that is not a licence throws.</summary>
    public static License Load(string xmlData)
    {
        var xml = XElement.Parse(xmlData, LoadOptions.None);
        if (xml.Name.LocalName != "License")
        {
            throw new FormatException("The document is not a license.");
        }
        return new License(xml);
    }

    public Guid Id => Guid.TryParse(Tag("Id"), out var id) ? id : Guid.Empty;

    public LicenseType Type => Enum.TryParse<LicenseType>(Tag("Type"), true, out var type) ? type : LicenseType.Trial;

    /// <summary>A licence without an expiry date never expires.</summary>
    public DateTime Expiration => Tag("Expiration") is { } value
        ? DateTime.ParseExact(value, "r", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)
        : DateTime.MaxValue;

    public string? Signature => Tag("Signature");

    public LicenseAttributes AdditionalAttributes { get; }

    public LicenseAttributes ProductFeatures { get; }

    public IStartValidationChain Validate() => new ValidationChainBuilder(this);

    /// <summary>The bytes that were signed: the document without its Signature element.</summary>
    internal byte[] GetSignedData()
    {
        var copy = new XElement(_Xml);
        copy.Element("Signature")?.Remove();
        return System.Text.Encoding.UTF8.GetBytes(copy.ToString(SaveOptions.DisableFormatting));
    }

    private string? Tag(string name) => _Xml.Element(name)?.Value;
}

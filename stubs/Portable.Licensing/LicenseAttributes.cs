// Stand-in for the Portable.Licensing package (not served here): only the members INPUT uses.
using System.Xml.Linq;

namespace Portable.Licensing;

/// <summary>Named values of a licence (its attributes or its product features).</summary>
public class LicenseAttributes
{
    private readonly XElement _Root;
    private readonly string _ContainerName;
    private readonly string _ChildName;

    internal LicenseAttributes(XElement root, string containerName, string childName)
    {
        _Root = root;
        _ContainerName = containerName;
        _ChildName = childName;
    }

    public bool Contains(string key) => Find(key) is not null;

    /// <summary>The value stored under the key, or null when the licence has none.</summary>
    public string? Get(string key) => Find(key)?.Value;

    private XElement? Find(string key) => _Root.Element(_ContainerName)?.Elements(_ChildName)
        .FirstOrDefault(e => (string?)e.Attribute("name") == key);
}

using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;

namespace INPUT.Common.Extensions;

public static class LicenseFeatureMixins
{
    /// <summary>
    /// The names a feature may be stored under in a licence: its Value attribute when it has one,
    /// then its member name.
    /// </summary>
    public static IEnumerable<string> GetSerializedValues(this LicenseFeature feature)
    {
        if (!string.IsNullOrEmpty(feature.GetValue()))
        {
            yield return feature.GetValue();
        }
        yield return feature.ToString();
    }
}

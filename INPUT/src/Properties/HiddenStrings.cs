// The obfuscated string lookups of this assembly (Resources' hidden keys, and a few callers elsewhere).
// The hidden string table itself is not part of the source: each lookup throws.

/// <summary>
/// The lookup Resources.FileListToInterrogate and other files call; its table is not part of the source.
/// </summary>
internal static class bvb
{
    public static string pvx(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The lookup Resources.InterrogateTabToLicenseDialog (Lookup), Resources.VfrLightboardToZoomBox and Resources.MiddleNodeToNarrativeReportDesign (Get) call; its table is not part of the source.
/// </summary>
internal static class StringTable
{
    public static string Get(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");

    public static string Lookup(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The lookup Resources.NarrativeReportDesignToNumberList calls; its table is not part of the source.
/// </summary>
internal static class ResourceKeys
{
    public static string Decode(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The lookup Resources.NodeSettingsToSetAgencyDialog calls; its table is not part of the source.
/// </summary>
internal static class StringStore
{
    public static string Get(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The lookup MainWindowViewModel calls; its table is not part of the source.
/// </summary>
internal static class EncodedStrings
{
    public static string Get(int offset) => throw new NotSupportedException("the hidden string table is not part of the source");
}

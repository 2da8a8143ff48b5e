namespace INPUT.Services;

/// <summary>
/// The archive entry a composite file keeps its video under.
/// </summary>
internal static class MappingVideoCollection
{
    public const string _ENTRY_NAME = "video";
}

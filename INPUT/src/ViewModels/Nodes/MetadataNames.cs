namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Names of metadata entries that an input node watches for changes; each entry is stored under its own name.
/// </summary>
internal static class MetadataNames
{
    public const string fileUUID = nameof(fileUUID);

    public const string ParameterEncryptionPassword = nameof(ParameterEncryptionPassword);
}

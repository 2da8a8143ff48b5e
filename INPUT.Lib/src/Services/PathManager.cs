namespace INPUT.Lib.Services;

/// <summary>
/// The folders and files the program keeps its data in. Each folder is created when it is first
/// asked for, so callers (a file watcher, for one) can rely on it being there.
/// </summary>
public static class PathManager
{
    private const string ProductFolder = "INPUT";

    /// <summary>
    /// The file extension of templates.
    /// </summary>
    public const string Extension = ".inpt";

    /// <summary>
    /// Shared by every user of the machine (licences, hardware ids).
    /// </summary>
    public static string InputCommonAppDataPath => Folder(Environment.SpecialFolder.CommonApplicationData);

    /// <summary>
    /// The user's documents folder of the program; it also held licence files in earlier versions.
    /// </summary>
    public static string InputAceDocumentsDirectoryPath => Folder(Environment.SpecialFolder.MyDocuments);

    /// <summary>
    /// The user's own format files (*.aceformat).
    /// </summary>
    public static string FormatBuilderDirectoryPath => Folder(Environment.SpecialFolder.MyDocuments, "Formats");

    public static string WorkflowsDirectoryPath => Folder(Environment.SpecialFolder.MyDocuments, "Workflows");

    public static string TemplatesPath => Folder(Environment.SpecialFolder.MyDocuments, "Templates");

    public static string LogsDirectoryPath => Folder(Environment.SpecialFolder.ApplicationData, "Logs");

    public static string UserSettingsFilePath => Path.Combine(Folder(Environment.SpecialFolder.ApplicationData), "usersettings.json");

    private static string Folder(Environment.SpecialFolder root, params string[] parts) =>
        Directory.CreateDirectory(Path.Combine([Environment.GetFolderPath(root, Environment.SpecialFolderOption.Create), ProductFolder, .. parts])).FullName;
}

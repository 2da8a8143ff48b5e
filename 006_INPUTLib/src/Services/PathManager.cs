namespace INPUT.Lib.Services;

/// <summary>
/// The folders and files the program keeps its data in.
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
    public static string InputCommonAppDataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductFolder);

    private static string InputAppDataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductFolder);

    /// <summary>
    /// The user's documents folder of the program; it also held licence files in earlier versions.
    /// </summary>
    public static string InputAceDocumentsDirectoryPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ProductFolder);

    /// <summary>
    /// The user's own format files (*.aceformat).
    /// </summary>
    public static string FormatBuilderDirectoryPath { get; } = Path.Combine(InputAceDocumentsDirectoryPath, "Formats");

    public static string WorkflowsDirectoryPath { get; } = Path.Combine(InputAceDocumentsDirectoryPath, "Workflows");

    public static string TemplatesPath { get; } = Path.Combine(InputAceDocumentsDirectoryPath, "Templates");

    public static string LogsDirectoryPath { get; } = Path.Combine(InputAppDataPath, "Logs");

    public static string UserSettingsFilePath { get; } = Path.Combine(InputAppDataPath, "usersettings.json");
}

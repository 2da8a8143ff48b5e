using System.Globalization;
using System.Resources;

namespace INPUT.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{
    private static ResourceManager? resourceMan;

    private static CultureInfo? resourceCulture;

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("INPUT.Properties.Resources", typeof(Resources).Assembly);

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    public static CultureInfo? Culture
    {
        get => resourceCulture;
        set => resourceCulture = value;
    }

    public static string Bytes_ => ResourceManager.GetString(nameof(Bytes_), resourceCulture);

    public static string Byte_ => ResourceManager.GetString(nameof(Byte_), resourceCulture);

    public static string en_AU => ResourceManager.GetString(nameof(en_AU), resourceCulture);

    public static string Warning_DisplayName_Invalid => ResourceManager.GetString(nameof(Warning_DisplayName_Invalid), resourceCulture);

    public static string ProjectFile_MissingEntry => ResourceManager.GetString(nameof(ProjectFile_MissingEntry), resourceCulture);

    public static string Log_CompositeFileService_LoadAsync_NullFile => ResourceManager.GetString(nameof(Log_CompositeFileService_LoadAsync_NullFile), resourceCulture);

    public static string Log_CompositeFileService_LoadAsync_VersionMismatch => ResourceManager.GetString(nameof(Log_CompositeFileService_LoadAsync_VersionMismatch), resourceCulture);

    public static string Log_GeneralFormat1 => ResourceManager.GetString(nameof(Log_GeneralFormat1), resourceCulture);

    public static string Log_CompositeFileService_LoadAsync_UnrecognizedEntry => ResourceManager.GetString(nameof(Log_CompositeFileService_LoadAsync_UnrecognizedEntry), resourceCulture);

    public static string Log_CompositeFileService_LoadAsync_FileFormat => ResourceManager.GetString(nameof(Log_CompositeFileService_LoadAsync_FileFormat), resourceCulture);
}

using System.Globalization;
using System.Resources;

namespace INPUT.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{
    private static ResourceManager? resourceMan;

    /// <summary>
    /// Null by default, in which case lookups use the current thread's CurrentUICulture.
    /// </summary>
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
        // Setting this changes every later lookup of this class, including those in
        // CommonResources that pass Resources.Culture.
        set => resourceCulture = value;
    }

    /// <summary>
    /// GetString returns null for a key that is not found. The ! only silences the nullable
    /// warning, so a missing entry still reaches callers as null.
    /// </summary>
    public static string LevelsRangeValidationAttribute_IsValid_Range_object_cannot_be_null => ResourceManager.GetString(nameof(LevelsRangeValidationAttribute_IsValid_Range_object_cannot_be_null), resourceCulture)!;

    public static string LevelsRangeValidationAttribute_Range_object_must_be_within_the_values__0____1_ => ResourceManager.GetString(nameof(LevelsRangeValidationAttribute_Range_object_must_be_within_the_values__0____1_), resourceCulture)!;

    public static string LevelsRangeValidationAttribute_Difference_between_Max_and_Min_should_be_at_least_1 => ResourceManager.GetString(nameof(LevelsRangeValidationAttribute_Difference_between_Max_and_Min_should_be_at_least_1), resourceCulture)!;

    public static string LevelsRangeValidationAttribute_Minimum_cannot_be_larger_than_Maximum => ResourceManager.GetString(nameof(LevelsRangeValidationAttribute_Minimum_cannot_be_larger_than_Maximum), resourceCulture)!;
    /// <summary>
    /// The key is a literal here, so renaming the property keeps the lookup working, but the
    /// literal must match the resource entry exactly.
    /// </summary>
    public static string AssociatedObjectOnClosingImplFailed_ErrorMessage => ResourceManager.GetString("AssociatedObjectOnClosingImplFailed_ErrorMessage", resourceCulture)!;
    /// <summary>
    ///   Looks up a localized string: a date range whose end comes before its start.
    /// </summary>
    public static string Exception_Mapping_DateRangeArguments => ResourceManager.GetString("Exception_Mapping_DateRangeArguments", resourceCulture)!;
    public static string Validation_DateTime => ResourceManager.GetString("Validation_DateTime", resourceCulture)!;
    public static string Validation_Double => ResourceManager.GetString("Validation_Double", resourceCulture)!;
    public static string Validation_Integer => ResourceManager.GetString("Validation_Integer", resourceCulture)!;
    public static string Validation_Numeric => ResourceManager.GetString("Validation_Numeric", resourceCulture)!;
    public static string Validation_NonPositiveNumber => ResourceManager.GetString("Validation_NonPositiveNumber", resourceCulture)!;
    public static string Validation_TimeSpan => ResourceManager.GetString("Validation_TimeSpan", resourceCulture)!;
    public static string OutputSelectionDialog_FileName_Default => ResourceManager.GetString("OutputSelectionDialog_FileName_Default", resourceCulture)!;
    /// <summary>
    /// nameof ties the key to the property name, so renaming the property without renaming the
    /// resource entry makes it return null.
    /// </summary>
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
    public static string Error_MeasureAllLines => ResourceManager.GetString(nameof(Error_MeasureAllLines), resourceCulture)!;
}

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

    /// <summary>
    ///   Looks up a localized string: a date range whose end comes before its start.
    /// </summary>
    public static string Exception_Mapping_DateRangeArguments => ResourceManager.GetString("Exception_Mapping_DateRangeArguments", resourceCulture)!;
}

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

    public static string AssociatedObjectOnClosingImplFailed_ErrorMessage => ResourceManager.GetString("AssociatedObjectOnClosingImplFailed_ErrorMessage", resourceCulture)!;
}

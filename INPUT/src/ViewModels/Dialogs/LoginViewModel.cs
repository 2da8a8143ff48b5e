namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// Login defaults.
/// </summary>
public static class LoginViewModel
{
    /// <summary>
    /// The agency part shown in the login domain until the user types one.
    /// </summary>
    public const string DefaultSubdomain = "agency";
}

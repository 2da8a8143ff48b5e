using System;

namespace INPUT.Utilities.UserEnvironment;

public static class UserEnvironmentInformation
{
    /// <summary>
    /// The name of the user logged on to this machine.
    /// </summary>
    public static string GetCurrentUserName() => Environment.UserName;
}

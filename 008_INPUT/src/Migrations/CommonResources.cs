using System.Security.Principal;

namespace INPUT.Migrations;

/// <summary>
/// Well-known identities used when files are shared between the machine's users.
/// </summary>
internal static class CommonResources
{
    /// <summary>Every user of the machine (the world SID, whatever the system language calls it).</summary>
    public static SecurityIdentifier EveryOne { get; } = new(WellKnownSidType.WorldSid, null);
}

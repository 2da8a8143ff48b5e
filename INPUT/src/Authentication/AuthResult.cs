/*
 * Holds the outcome of an authentication check: either an error, or the agency, user, feature
 * flags and scopes of a successful check; the helper methods return false on an error result.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Authentication;

public record AuthResult
{
    public AuthResult(AuthErrorResult errorResult)
    {
        Error = errorResult;
    }
    public AuthResult(Guid agencyId, string agencyName, Guid userId, FeatureFlags flags, UserScopes scopes)
    {
        AgencyId = agencyId;
        FeatureFlags = flags;
        Scopes = scopes;
        AgencyName = agencyName;
        UserId = userId;
    }

    
    /// <summary>
    /// Lets the compiler treat Error as non-null when false, and the flags, scopes and agency name
    /// as non-null when true.
    /// </summary>
    [MemberNotNullWhen(false, nameof(Error))]
    [MemberNotNullWhen(true, nameof(FeatureFlags))]
    [MemberNotNullWhen(true, nameof(Scopes))]
    [MemberNotNullWhen(true, nameof(AgencyName))]
    public bool IsSuccess => Error is null;

    public AuthErrorResult? Error { get; }
    public FeatureFlags? FeatureFlags { get; }
    public UserScopes? Scopes { get; }
    public Guid? AgencyId { get; }
    public string? AgencyName { get; }
    public Guid? UserId { get; }

    public bool HasAnyInvestigateFeatureFlag() => HasFlag(INPUT.Authentication.FeatureFlags.NorderioInvestigate) || HasFlag(INPUT.Authentication.FeatureFlags.NorderioInvestigatePro);

    /// <summary>
    /// Enum.HasFlag needs every bit of the argument, so a combined value passes only if all its
    /// flags are set.
    /// </summary>
    public bool HasFlag(FeatureFlags flags) => FeatureFlags?.HasFlag(flags) ?? false;
    /// <summary>
    /// A scope counts only when either investigate feature flag is also present.
    /// </summary>
    public bool HasScope(UserScopes scope) => (HasFlag(INPUT.Authentication.FeatureFlags.NorderioInvestigatePro) || HasFlag(INPUT.Authentication.FeatureFlags.NorderioInvestigate)) && (Scopes?.HasFlag(scope) ?? false);
}

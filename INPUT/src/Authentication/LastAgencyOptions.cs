using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace INPUT.Authentication;

public record LastAgencyOptions
{
    public const string SectionKey = "LastAgency";

    /// <summary>
    /// The unique identifier of the agency, assigned when the agency registered.
    /// </summary>
    public Guid? Id { get; set; } = null;

    /// <summary>
    /// The user-configured subdomain, i.e. the first label of the
    /// fully qualified domain.
    /// </summary>
    public string? Domain { get; set; } = null;

    /// <summary>
    /// The domain (and TLD combination) that follows the
    /// <see cref="Domain" /> in the fully qualified domain.
    /// </summary>
    public string? Suffix { get; set; } = "inputonline.com";

    public string? Name { get; set; } = null;

    public DateTime? LocalLoginDate { get; set; } = null;

    /// <summary>
    /// Returns null when Domain is null, empty or whitespace. If Suffix is null, the result ends in
    /// a bare dot, for example "city.".
    /// </summary>
    public string? FullyQualifiedDomain
    {
        get
        {
            if (string.IsNullOrWhiteSpace(Domain))
                return null;

            return Domain + "." + Suffix;
        }
    }

    /// <summary>
    /// Splits at the first dot. For example, "city.inputonline.com" gives "city" and
    /// "inputonline.com".
    /// </summary>
    public static bool TrySplitDomain(
        string input,
        [NotNullWhen(true)] out string? agencyDomain,
        [NotNullWhen(true)] out string? domainSuffix)
    {
        // The first group must be at least one non-dot character, and the second must be at least
        // one character, so input with no dot, with a leading dot or ending in a single trailing
        // dot fails. The pattern isn't anchored at the end.
        var match = Regex.Match(input, @"^([^.]+)\.(.+)");
        if (match is not null &&
            match.Success)
        {
            if (match.Groups is not null &&
                match.Groups.Count is 3)
            {
                var agencyDomainGroup = match.Groups[1];
                var domainSuffixGroup = match.Groups[2];

                if (agencyDomainGroup is not null &&
                    domainSuffixGroup is not null)
                {
                    var agencyDomainValue = agencyDomainGroup.Value;
                    var domainSuffixValue = domainSuffixGroup.Value;

                    // The regex can still capture a first label made only of whitespace, such as "
                    // .com", so that case is rejected here.
                    if (agencyDomainValue is not null &&
                        domainSuffixValue is not null &&
                        string.IsNullOrWhiteSpace(agencyDomainValue) is false)
                    {
                        agencyDomain = agencyDomainValue;
                        domainSuffix = domainSuffixValue;
                        return true;
                    }
                }
            }
        }

        // The out values are both null on failure, which matches the NotNullWhen(true) contract.
        agencyDomain = null;
        domainSuffix = null;
        return false;
    }
}

/*
 * Options bound from the "Licensing" configuration section. Name is required and defaults to the
 * current user's name.
 */
using System.ComponentModel.DataAnnotations;

using INPUT.Utilities.UserEnvironment;

namespace INPUT.Authentication;

public record LicensingOptions
{
    public const string SectionKey = "Licensing";

    [Required]
    public string Name { get; set; }
        = UserEnvironmentInformation.GetCurrentUserName();
}

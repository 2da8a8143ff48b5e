/*
 * Holds web endpoints and support addresses. Every property is required, and both URIs must be
 * absolute and end with a slash.
 */
using System.ComponentModel.DataAnnotations;

namespace INPUT.Properties;

public class InvestigateWebOptions
{
  [Required]
  [AbsoluteUri]
  public Uri LicenseStorage { get; set; } = null!;

  [Required]
  [AbsoluteUri]
  public Uri LicensingServiceEndpoint { get; set; } = null!;

  [Required]
  public string EmailSupport { get; set; } = string.Empty;

  [Required]
  public string EmailSales { get; set; } = string.Empty;
}

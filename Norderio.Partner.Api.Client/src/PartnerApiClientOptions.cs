using System.ComponentModel.DataAnnotations;

namespace Norderio.Partner.Api.Client;

/// <summary>
/// Holds the service address that BaseAddressHandler puts in front of every request path.
/// </summary>
public record PartnerApiClientOptions
{
    /// <summary>
    /// The request-id header that the named partner HttpClient sends with every request.
    /// </summary>
    public const string RequestIdHeader = "X-Request-Id";

    /// <summary>
    /// Required only takes effect when the options are validated; a plain assignment of null is not
    /// stopped here.
    /// </summary>
    [Required]
    public Uri BaseAddress { get; set; } = new("https://service.example/", UriKind.Absolute);
}

using System.Net.Http;

namespace Norderio.Partner.Api.Client.Authentication;

/// <summary>
/// Defines an authentication handler that supports agency-specific authentication via an agency domain.
/// </summary>
/// <seealso cref="Norderio.Partner.Api.Client.Authentication.IAuthenticationHandler" />
public interface IAgencyAuthenticationHandler : IAuthenticationHandler
{
    /// <summary>
    /// The agency domain to use during authentication, if needed. This can be the internal or external domain depending on the provider, but
    /// it is typically the fully qualified domain name, without the scheme or any subsequent URI components.
    /// </summary>
    public string AgencyDomain { get; set; }
}

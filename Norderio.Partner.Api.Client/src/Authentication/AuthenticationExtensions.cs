/*
 * Adds AuthHandler to an HTTP client's pipeline so that outgoing requests can carry credentials.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Norderio.Partner.Api.Client.Authentication;

public static class AuthenticationExtensions
{
    public static IHttpClientBuilder AddAuthHandler(this IHttpClientBuilder builder)
    {
        if (builder is null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        // The factory passes in the container's provider, which AuthHandler queries on every send.
        builder.AddHttpMessageHandler(services => new AuthHandler(services));
        return builder;
    }
}

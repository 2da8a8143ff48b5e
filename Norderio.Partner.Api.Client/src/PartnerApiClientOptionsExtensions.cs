/*
 * Adds BaseAddressHandler to an HttpClient pipeline, creating it with PartnerApiClientOptions
 * resolved from the service provider; resolution throws if those options are not registered.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Norderio.Partner.Api.Client;

public static class PartnerApiClientOptionsExtensions
{
    public static IHttpClientBuilder AddBaseAddressHandler(this IHttpClientBuilder builder)
    {
        if (builder == null)
            throw new ArgumentNullException("builder");

        return builder.AddHttpMessageHandler(services => new BaseAddressHandler(services.GetRequiredService<PartnerApiClientOptions>()));
    }
}

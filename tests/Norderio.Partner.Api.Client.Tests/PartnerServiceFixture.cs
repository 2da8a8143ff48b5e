using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>Starts the partner service stand-in on 127.0.0.1 and a free port for a test class.</summary>
public sealed class PartnerServiceFixture : IDisposable
{
    private readonly WebApplication _App = PartnerService.Start();

    public Uri BaseAddress => new(_App.Urls.First(u => u.StartsWith("http:")) + "/");

    /// <summary>The stand-in's https address as an agency domain ("127.0.0.1:port"), for the calls the code makes to https://{agencyDomain}/….</summary>
    public string AgencyDomain => new Uri(_App.Urls.First(u => u.StartsWith("https:"))).Authority;

    /// <summary>The stand-in's data: its known client, tokens, session and site info.</summary>
    public Store Store => _App.Services.GetRequiredService<Store>();

    /// <summary>
    /// The partner client as the app registers it (AddNorderioPartnerClient), against the stand-in, signing in
    /// with the stand-in's client credentials on the first refused call.
    /// </summary>
    public ServiceProvider ClientServices()
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddNorderioPartnerClient(options => options.BaseAddress = BaseAddress);
        services.AddNorderioAuthClient(Store.PartnerId, Store.ClientId, Store.ClientSecret);
        return services.BuildServiceProvider();
    }

    /// <summary>A client configuration for the stand-in, with an access token it has just issued.</summary>
    public Configuration ClientConfiguration() => new() { BasePath = BaseAddress.ToString().TrimEnd('/'), AccessToken = Store.IssueToken(false).AccessToken };

    public void Dispose() => _App.StopAsync().GetAwaiter().GetResult();
}

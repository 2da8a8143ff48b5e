using Microsoft.AspNetCore.Builder;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>Starts the partner service stand-in on 127.0.0.1 and a free port for a test class.</summary>
public sealed class PartnerServiceFixture : IDisposable
{
    private readonly WebApplication _App = PartnerService.Start();

    public Uri BaseAddress => new(_App.Urls.First() + "/");

    public void Dispose() => _App.StopAsync().GetAwaiter().GetResult();
}

using System.Net;
using INPUT.Common.Models;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Licensing;
using INPUT.Properties;
using INPUT.Services;
using Licensing.Service;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace INPUT.Tests;

/// <summary>
/// Activation through the app's licensing client against the stand-in licensing server, which refuses everything.
/// </summary>
public sealed class LicensingActivationTests : IAsyncLifetime
{
    /// <summary>
    /// Both are set in InitializeAsync; xUnit builds an instance per test, so each test starts its
    /// own server.
    /// </summary>
    private WebApplication _Server = null!;
    private IInputWebService _WebService = null!;

    public Task InitializeAsync()
    {
        // The trailing "/" keeps the last path segment of the base address when HttpClient
        // resolves relative request paths.
        _Server = LicensingService.Start();
        var services = new ServiceCollection()
            .AddLogging()
            .AddSingleton(Options.Create(new InvestigateWebOptions { LicensingServiceEndpoint = new Uri(_Server.Urls.First() + "/") }));
        // As IoCExtensions registers the client: its base address is the options' licensing endpoint.
        services.AddHttpClient<IInputWebService, InputWebService>((provider, client) =>
        {
            var options = provider.GetRequiredService<IOptions<InvestigateWebOptions>>();
            client.BaseAddress = options.Value.LicensingServiceEndpoint;
            client.Timeout = TimeSpan.FromSeconds(30);
        });
        _WebService = services.BuildServiceProvider().GetRequiredService<IInputWebService>();
        return Task.CompletedTask;
    }

    public async Task DisposeAsync() => await _Server.DisposeAsync();

    [Fact]
    public async Task RefusedActivationsThrowAndActivateNothing()
    {
        // A refusal surfaces as HttpRequestException, and its StatusCode is checked below.
        var licence = await Assert.ThrowsAsync<HttpRequestException>(() =>
            _WebService.ActivateLicense(new LicenseActivationRequest { ActivationCode = "CODE", HardwareId = "hardware" }));
        var dongle = await Assert.ThrowsAsync<HttpRequestException>(() =>
            _WebService.ActivateDongle(new DongleActivationRequest("ORDER", "dongle")));

        Assert.Equal(HttpStatusCode.Forbidden, licence.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, dongle.StatusCode);
        // Nothing was activated: no licence file was stored where the app looks for one, and every feature is still off.
        var toggle = LicensingTests.Toggle();
        // A refused activation must leave no licence file behind.
        Assert.Empty(FeatureToggle.GetFiles());
        Assert.Equal(LicenseResult.NoLicenseFile, ((IFeatureToggle)toggle).GetCurrentInfo().Result);
        Assert.All(new[] { LicenseFeature.Crop, LicenseFeature.Fps, LicenseFeature.EvidencePublish }, f => Assert.False(toggle.IsFeatureEnabled(f)));
    }

    [Fact]
    public async Task RefusedLookupsThrowExceptTheVersionCheckWhichReadsAsEmpty()
    {
        await Assert.ThrowsAsync<HttpRequestException>(() => _WebService.GetUserFromLicense("CODE"));
        await Assert.ThrowsAsync<HttpRequestException>(() => _WebService.GetLicenseProductName("CODE"));
        // An empty code fails with ArgumentException, not with the server's refusal.
        await Assert.ThrowsAsync<ArgumentException>(() => _WebService.GetLicenseProductName(""));
        // Unlike the other lookups, a refused version check reads as an empty string instead of
        // throwing.
        Assert.Equal("", await _WebService.GetMinimumRequiredVersion());
    }

    /// <summary>
    /// Records every licence code, product name, user id and property pushed to telemetry; none are
    /// expected here.
    /// </summary>
    private sealed class Telemetry : ITelemetry
    {
        public List<string> Set { get; } = new();
        public void TrackPageView(string pageName) { }
        public void TrackEvent(string eventName, IDictionary<string, string>? properties = null, string? description = null) { }
        public void TrackException(Exception e) { }
        public void SetLicenseCode(string licenseCode) => Set.Add(licenseCode);
        public void SetLicenseProductName(string licenseProductName) => Set.Add(licenseProductName);
        public void SetUserId(string userId) => Set.Add(userId);
        public void SetProperty(TelemetryProperty property, string? value) => Set.Add(property.ToString());
        public void SetClientWithInstrumentationKey(string instrumentationKey) { }
    }

    [Fact]
    public async Task UnlicensedMachineGetsNoLicenceCodeOrProductNameFromTheRefusingServer()
    {
        var telemetry = new Telemetry();
        IApplicationLicensingService licensing = new ApplicationLicensingService(LicensingTests.Toggle(), telemetry, _WebService,
            new LicensingTests.NoDongle(), Options.Create(new ReleaseChannelOptions()), NullLogger<ApplicationLicensingService>.Instance);

        // With no licence and no dongle, the code is looked up by hardware id, which the server refuses.
        Assert.Null(await licensing.GetLicenseCode());
        // The product name is looked up the same way and is refused too.
        Assert.Null(await licensing.GetLicenseProductName());
        Assert.Null(await licensing.GetLicenseNorderioAXNumber());
        // Nothing found, so nothing is pushed to telemetry.
        Assert.Empty(telemetry.Set);
    }
}

using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Norderio.Partner.Api.Client.Authentication;
using Norderio.Partner.Api.Client.ExtendedAccess;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>
/// Sign-in, token handling and the region lookup of the partner client, resolved as the app resolves them
/// (AddNorderioPartnerClient, AddNorderioAuthClient, AddExtendedAccessServices), against the stand-in.
/// </summary>
public sealed class ClientSignInTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>
{
    /// <summary>
    /// Given to the auth client and expected as the body the browser ends on after following the
    /// sign-in address.
    /// </summary>
    private const string LoginPage = "<html>signed in</html>";

    private ServiceProvider Services(Action<IServiceCollection> addAuth)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddNorderioPartnerClient(options => options.BaseAddress = service.BaseAddress);
        addAuth(services);
        return services.BuildServiceProvider();
    }

    private ServiceProvider ClientCredentialsServices(string secret = Store.ClientSecret) =>
        Services(s => s.AddNorderioAuthClient(Store.PartnerId, Store.ClientId, secret));

    /// <summary>One call of an API through IPartnerClient, in a scope as the app makes it.</summary>
    private static async Task CallApiAsync(IServiceProvider provider)
    {
        using var scope = provider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<IPartnerClient>();
        // A sign-in that waits for a browser which never comes fails the test instead of hanging it.
        await client.Categories.Discover.ListCategoriesAsync(Guid.NewGuid()).WaitAsync(TimeSpan.FromSeconds(30));
    }

    private static string AccessToken(IServiceProvider provider) =>
        provider.GetRequiredService<ITokenManager>().TryGetToken(out var token) ? token.AccessToken : null;

    [Fact]
    public async Task ClientCredentials_SignInOnTheRefusedFirstCall_ThenCallsWithTheToken()
    {
        using var provider = ClientCredentialsServices();

        await CallApiAsync(provider);

        var token = AccessToken(provider);
        Assert.NotNull(token);
        await CallApiAsync(provider);
        // The second call reuses the token rather than signing in again.
        Assert.Equal(token, AccessToken(provider));
    }

    [Fact]
    public async Task RefusedToken_IsReplacedByANewOneAndTheCallRetried()
    {
        using var provider = ClientCredentialsServices();
        await CallApiAsync(provider);
        var first = AccessToken(provider);

        service.Store.RevokeAccessTokens();
        await CallApiAsync(provider);

        Assert.NotNull(AccessToken(provider));
        Assert.NotEqual(first, AccessToken(provider));
    }

    [Fact]
    public async Task WrongClientSecret_FailsTheSignInAndKeepsNoToken()
    {
        using var provider = ClientCredentialsServices("wrong-secret");

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => CallApiAsync(provider));

        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        // A failed sign-in leaves no token behind.
        Assert.False(provider.GetRequiredService<ITokenManager>().HasToken);
    }

    [Fact]
    public async Task BrowserSignIn_GetsATokenThroughTheCallbackAndCallsTheApi()
    {
        using var browser = new Browser();
        using var provider = Services(s => s.AddNorderioAuthClient(Store.ClientId, browser.RedirectUri, LoginPage));
        var handler = provider.GetRequiredService<IAgencyAuthenticationHandler>();
        handler.AgencyDomain = "agency.test";

        // Not awaited yet: the sign-in waits for the browser's callback, which only comes once the
        // test follows the address.
        var signIn = handler.GetAuthTokenAsync(CancellationToken.None);
        var page = await browser.FollowNextAsync();
        var token = await signIn.WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal(LoginPage, page);
        Assert.Equal(token.AccessToken, AccessToken(provider));
        Assert.NotNull(token.RefreshToken);
        await CallApiAsync(provider);
    }

    [Fact]
    public async Task BrowserSignIn_ToAnUnknownAgency_FailsBeforeTheBrowserAndKeepsNoToken()
    {
        using var browser = new Browser();
        using var provider = Services(s => s.AddNorderioAuthClient(Store.ClientId, browser.RedirectUri, LoginPage));
        var handler = provider.GetRequiredService<IAgencyAuthenticationHandler>();
        handler.AgencyDomain = "unknown.test";

        var error = await Assert.ThrowsAsync<AuthenticationException>(() => handler.GetAuthTokenAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(30)));

        Assert.Contains("unknown.test", error.Message);
        // The unknown domain has no OAuth configuration, so the browser is never opened.
        Assert.Equal(0, browser.Opened);
        Assert.Null(AccessToken(provider));
    }

    [Fact]
    public async Task OAuthConfiguration_IsLookedUpForEachAgencyDomain()
    {
        // The redirect address is never used here; only the configuration lookup runs.
        using var provider = Services(s => s.AddNorderioAuthClient(Store.ClientId, new Uri("http://127.0.0.1:1"), LoginPage));
        var client = provider.GetRequiredService<OAuthClient>();

        Assert.NotNull(await client.GetOAuthConfigurationAsync("agency.test"));
        Assert.Null(await client.GetOAuthConfigurationAsync("unknown.test"));
    }

    [Fact]
    public async Task BrowserSignIn_RefusedTokenIsRefreshedWithoutTheBrowser()
    {
        using var browser = new Browser();
        // The agency domain is given at registration, so the plain IAuthenticationHandler signs in
        // without setting AgencyDomain.
        using var provider = Services(s => s.AddNorderioAuthClient(Store.ClientId, browser.RedirectUri, LoginPage, "agency.test"));
        var signIn = provider.GetRequiredService<IAuthenticationHandler>().GetAuthTokenAsync(CancellationToken.None);
        await browser.FollowNextAsync();
        var first = (await signIn.WaitAsync(TimeSpan.FromSeconds(30))).AccessToken;

        service.Store.RevokeAccessTokens();
        await CallApiAsync(provider);

        Assert.NotEqual(first, AccessToken(provider));
        // The new token comes from a refresh; the browser was opened only for the first sign-in.
        Assert.Equal(1, browser.Opened);
    }

    [Fact]
    public async Task RegionCode_IsReadFromTheAgencySiteInfo()
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddExtendedAccessServices();
        // The agency domain is the stand-in's https address; only its own certificate is trusted.
        services.AddHttpClient<RegionCodeProvider>().ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (_, certificate, _, _) => certificate?.Thumbprint == service.Store.Certificate.Thumbprint
        });
        using var provider = services.BuildServiceProvider();
        service.Store.RegionCode = "eu";

        var regionCode = await provider.GetRequiredService<IRegionCodeProvider>().GetRegionCodeAsync(service.AgencyDomain);

        Assert.Equal("eu", regionCode);
    }

    /// <summary>
    /// The test's stand-in for the web browser: an "xdg-open" first on PATH that the client's Process.Start
    /// runs; it notes the address, and the test then follows it as a browser would.
    /// </summary>
    private sealed class Browser : IDisposable
    {
        /// <summary>
        /// Installed once per process; every Browser shares this folder and its "urls" log, so
        /// Browser instances must not overlap.
        /// </summary>
        private static readonly string _Folder = Install();
        private readonly string _Log = Path.Combine(_Folder, "urls");
        private readonly HttpClient _Http = new();

        public Browser()
        {
            // Addresses left by an earlier Browser are cleared, so Opened counts from zero.
            File.Delete(_Log);
            // Port 0 lets the system pick a free port; the listener is stopped so the client can
            // bind the same port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            RedirectUri = new Uri($"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}");
            port.Stop();
        }

        public Uri RedirectUri { get; }

        public int Opened => File.Exists(_Log) ? File.ReadAllLines(_Log).Length : 0;

        public async Task<string> FollowNextAsync()
        {
            var count = Opened;
            // Waits up to 200 × 50 ms = 10 s for a new line in the log.
            for (var i = 0; i < 200 && Opened == count; i++)
                await Task.Delay(50);
            // Index count is the first address written since the call began.
            return await _Http.GetStringAsync(File.ReadAllLines(_Log)[count]);
        }

        private static string Install()
        {
            var folder = Directory.CreateTempSubdirectory("browser").FullName;
            var opener = Path.Combine(folder, "xdg-open");
            // The script appends its first argument to "urls" beside itself; Opened counts those
            // lines.
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> \"$(dirname \"$0\")/urls\"\n");
            // Process.Start needs the script to be executable.
            File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            // Put first on PATH so that this xdg-open is found before any other.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            return folder;
        }

        public void Dispose() => _Http.Dispose();
    }
}

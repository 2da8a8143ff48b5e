// Stand-in for the partner evidence service: a small ASP.NET Core server on 127.0.0.1 with an in-memory store.
// Each API area maps its endpoints in its own file (a partial Map… method) and keeps its data in its own part of Store.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    public static void Main(string[] args) => Start(args.FirstOrDefault() ?? "http://127.0.0.1:5080").WaitForShutdown();

    /// <summary>
    /// Starts the service on the given address (port 0 takes a free port) and on an https address of 127.0.0.1
    /// with a self-signed certificate (<see cref="Store.Certificate"/>) for the calls made to an agency's own
    /// domain; <c>app.Urls</c> holds the bound addresses, <c>app.Services</c> the <see cref="Store"/>.
    /// </summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0")
    {
        var store = new Store();
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url, "https://127.0.0.1:0");
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = store.Certificate));
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.UseRouting();
        app.Use((context, next) => RequireToken(context, next, store));
        MapAuth(app, store);
        MapSession(app, store);
        MapSiteInfo(app, store);
        MapEvidence(app, store);
        MapCases(app, store);
        MapUsers(app, store);
        MapTranscription(app, store);
        MapCategories(app, store);
        MapMedia(app, store);
        MapEforms(app, store);
        app.Start();
        return app;
    }

    static partial void MapAuth(WebApplication app, Store store);
    static partial void MapEvidence(WebApplication app, Store store);
    static partial void MapCases(WebApplication app, Store store);
    static partial void MapUsers(WebApplication app, Store store);
    static partial void MapTranscription(WebApplication app, Store store);
    static partial void MapCategories(WebApplication app, Store store);
    static partial void MapMedia(WebApplication app, Store store);
    static partial void MapEforms(WebApplication app, Store store);
}

/// <summary>The in-memory data of the stand-in; each API area adds its collections in a partial part.</summary>
public sealed partial class Store
{
    public object Sync { get; } = new();

    /// <summary>The self-signed certificate of the https address (127.0.0.1, localhost).</summary>
    public X509Certificate2 Certificate { get; } = CreateCertificate();

    static X509Certificate2 CreateCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(System.Net.IPAddress.Loopback);
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }
}

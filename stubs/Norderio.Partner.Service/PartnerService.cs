// Stand-in for the partner evidence service: a small ASP.NET Core server on 127.0.0.1 with an in-memory store.
// Each API area maps its endpoints in its own file (a partial Map… method) and keeps its data in its own part of Store.
namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    public static void Main(string[] args) => Start(args.FirstOrDefault() ?? "http://127.0.0.1:5080").WaitForShutdown();

    /// <summary>Starts the service on the given address (port 0 takes a free port); <c>app.Urls</c> holds the bound address.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0")
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var store = new Store();
        MapAuth(app, store);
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
}

// Stand-in for the licensing server (the app's InvestigateWebOptions.LicensingServiceEndpoint): a small
// ASP.NET Core server on 127.0.0.1 that refuses every request (403), so no licence, dongle or lookup succeeds.
namespace Licensing.Service;

public static class LicensingService
{
    public static void Main(string[] args) => Start(args.FirstOrDefault() ?? "http://127.0.0.1:5082").WaitForShutdown();

    /// <summary>Starts the service on the given address (port 0 takes a free port); <c>app.Urls</c> holds the bound address.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0")
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Run(context =>
        {
            context.Response.StatusCode = StatusCodes.Status403Forbidden;
            return context.Response.WriteAsync("refused");
        });
        app.Start();
        return app;
    }
}

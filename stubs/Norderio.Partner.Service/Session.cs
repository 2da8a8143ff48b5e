// Stand-in for the partner evidence service's session call (GET https://{agency}/api/session) that the app
// makes after signing in. It answers with no product feature ids unless a test sets them, so the app's
// feature check stays in force. Not the real server.
namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static void MapSession(WebApplication app, Store store)
    {
        app.MapGet("/api/session", () =>
        {
            lock (store.Sync)
            {
                return Results.Json(new
                {
                    data = new
                    {
                        scopes = store.SessionScopes.ToArray(),
                        features = store.SessionFeatureIds.Select(id => new { id, name = id }).ToArray(),
                        agency = new { id = store.AgencyId, attributes = new { name = store.AgencyName } },
                        user = new { id = store.UserId },
                    }
                });
            }
        });
    }
}

public sealed partial class Store
{
    public Guid AgencyId { get; } = Guid.NewGuid();
    public Guid UserId { get; } = Guid.NewGuid();
    public string AgencyName { get; set; } = "Test agency";
    public List<string> SessionScopes { get; } = [];
    /// <summary>Product feature ids of the session; empty unless a test adds some.</summary>
    public List<string> SessionFeatureIds { get; } = [];
}

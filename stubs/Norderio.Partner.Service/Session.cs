// Stand-in for the partner evidence service's session call (GET https://{agency}/api/session) that the app
// makes after signing in. It lists no product feature and no scope, so the app's feature check stays in
// force. Not the real server.
namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static void MapSession(WebApplication app, Store store)
    {
        app.MapGet("/api/session", () => Results.Json(new
        {
            data = new
            {
                agency = new { id = store.AgencyId, attributes = new { name = store.AgencyName } },
                user = new { id = store.UserId },
            }
        }));
    }
}

public sealed partial class Store
{
    /// <summary>The one agency the stand-in holds: its sign-in domain, id and name.</summary>
    public string AgencyDomain { get; } = "agency.test";
    public Guid AgencyId { get; } = Guid.NewGuid();
    public string AgencyName { get; } = "Test agency";
    /// <summary>The signed-in user (the one its sign-in issues tokens for): a user of its agency, the owner of the cases created through the stand-in.</summary>
    public Guid UserId { get; } = Guid.NewGuid();

    public Store() => Users[UserId] = new UserRecord(UserId, AgencyId, "Signed-in", "User", "U-1", "user@" + AgencyDomain, "user");
}

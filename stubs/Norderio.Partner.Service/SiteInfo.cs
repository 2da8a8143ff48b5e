// Stand-in for the agency site-info lookup (GET https://{agency}/.well-known/evidence.com/get_site_info),
// served on the stand-in's https address. Not the real server.

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static void MapSiteInfo(WebApplication app, Store store) =>
        app.MapGet("/.well-known/evidence.com/get_site_info", () => Results.Json(new { regionCode = store.RegionCode })).AllowAnonymous();
}

public sealed partial class Store
{
    public string RegionCode { get; set; } = "us";
}

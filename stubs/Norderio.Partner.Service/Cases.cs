// Stand-in for the partner evidence service's Cases API: cases of an agency with the signed-in user who created
// them as owner, the evidence added to them, their folders and their access lists, kept in memory. Not the real server.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapCases(WebApplication app, Store store)
    {
        app.MapGet("/v2/agencies/{agencyId:guid}/cases", (Guid agencyId, string? caseTitle, int? limit, int? offset) =>
        {
            lock (store.Sync)
            {
                var cases = store.Cases.Values.Where(c => c.AgencyId == agencyId
                    && (caseTitle is null || c.Title.Contains(caseTitle, StringComparison.OrdinalIgnoreCase))).OrderBy(c => c.Title).ToList();
                var page = cases.Skip(offset ?? 0).Take(limit ?? 100).Select(CaseJson).ToList();
                return Results.Json(new { data = page, meta = new { count = cases.Count, limit = limit ?? 100, offset = offset ?? 0 } });
            }
        });

        app.MapPost("/v2/agencies/{agencyId:guid}/cases", async (Guid agencyId, HttpRequest request) =>
        {
            var title = (string?)(await ReadJsonAsync(request))?["title"];
            if (string.IsNullOrWhiteSpace(title))
                return CasesError(400, "A case needs a title.");
            var created = new StoredCase(Guid.NewGuid(), agencyId, title, DateTime.UtcNow, store.UserId);
            lock (store.Sync)
                store.Cases[created.Id] = created;
            return Results.Json(new { data = CaseJson(created) }, statusCode: 201);
        });

        app.MapGet("/v3/agencies/{agencyId:guid}/cases/{caseId:guid}", (Guid agencyId, Guid caseId) =>
            WithCase(store, agencyId, caseId, c => Results.Json(new { data = CaseJson(c) })));

        app.MapPost("/v2/agencies/{agencyId:guid}/cases/{caseId:guid}/transfer", async (Guid agencyId, Guid caseId, HttpRequest request) =>
        {
            var ids = CaseEntryIds(await ReadJsonAsync(request));
            return WithCase(store, agencyId, caseId, c =>
            {
                c.EvidenceIds.UnionWith(ids);
                return Results.Json(new { });
            });
        });

        app.MapGet("/v3/agencies/{agencyId:guid}/cases/{caseId:guid}/evidence", (Guid agencyId, Guid caseId) =>
            WithCase(store, agencyId, caseId, c => Results.Json(new { data = c.EvidenceIds.Order().Select(id => new { id, type = "evidence" }) })));

        const string Folders = "/v3/agencies/{agencyId:guid}/cases/{caseId:guid}/relationships/folders";
        app.MapGet(Folders, (Guid agencyId, Guid caseId, string? folderId) =>
            WithCase(store, agencyId, caseId, c => Results.Json(new
            {
                data = c.Folders.Values.Where(f => f.ParentId == folderId).OrderBy(f => f.Name)
                    .Select(f => new { id = f.Id, type = "folder", attributes = new { name = f.Name } })
            })));

        app.MapPost(Folders, async (Guid agencyId, Guid caseId, HttpRequest request) =>
        {
            var data = (await ReadJsonAsync(request))?["data"];
            var name = (string?)data?["attributes"]?["name"];
            if (string.IsNullOrEmpty(name))
                return CasesError(400, "A folder needs a name.");
            return WithCase(store, agencyId, caseId, c =>
            {
                var folder = new StoredFolder(Guid.NewGuid().ToString(), name, null);
                c.Folders[folder.Id] = folder;
                return Results.Json(new { data = new { type = "folder", links = new { self = $"{request.Scheme}://{request.Host}{request.Path}/{folder.Id}" } } });
            });
        });

        app.MapPost(Folders + "/{folderId}/import", async (Guid agencyId, Guid caseId, string folderId, HttpRequest request) =>
        {
            var ids = CaseEntryIds(await ReadJsonAsync(request));
            return WithCase(store, agencyId, caseId, c =>
            {
                if (!c.Folders.TryGetValue(folderId, out var folder))
                    return CasesError(404, "No such folder.");
                folder.EvidenceIds.UnionWith(ids);
                return Results.Json(new { });
            });
        });

        app.MapDelete(Folders + "/{folderId}", (Guid agencyId, Guid caseId, string folderId) =>
            WithCase(store, agencyId, caseId, c => c.Folders.Remove(folderId) ? Results.Json(new { }) : CasesError(404, "No such folder.")));

        const string AccessList = "/v2/agencies/{agencyId:guid}/cases/{caseId:guid}/access-list";
        app.MapGet(AccessList, (Guid agencyId, Guid caseId) => WithCase(store, agencyId, caseId, AccessListJson));

        app.MapPost(AccessList + "/members", async (Guid agencyId, Guid caseId, HttpRequest request) =>
        {
            var members = ((await ReadJsonAsync(request))?["data"] as JsonArray ?? [])
                .Select(m => ((string?)m?["id"], (string?)m?["type"] ?? "user")).ToList();
            if (members.Count == 0 || members.Any(m => string.IsNullOrEmpty(m.Item1)))
                return CasesError(400, "Members need an id.");
            return WithCase(store, agencyId, caseId, c =>
            {
                foreach (var (id, type) in members)
                    c.AccessList[id!] = type;
                return AccessListJson(c);
            });
        });
    }

    static object CaseJson(StoredCase c) => new
    {
        id = c.Id,
        type = "case",
        attributes = new
        {
            title = c.Title,
            status = "open",
            createdOn = c.CreatedOn,
            lastModified = c.CreatedOn,
            owner = new { id = c.OwnerId, relationships = new { agency = new { data = new { id = c.AgencyId } } } },
        }
    };

    static IResult AccessListJson(StoredCase c) =>
        Results.Json(new { data = c.AccessList.OrderBy(m => m.Key).Select(m => new { id = m.Key, type = m.Value }) });

    /// <summary>Runs <paramref name="found"/> under the store's lock on the agency's case, or answers 404.</summary>
    static IResult WithCase(Store store, Guid agencyId, Guid caseId, Func<StoredCase, IResult> found)
    {
        lock (store.Sync)
            return store.Cases.TryGetValue(caseId, out var c) && c.AgencyId == agencyId ? found(c) : CasesError(404, "No such case.");
    }

    /// <summary>The evidence ids of an add-to-case or add-to-folder body: {"data":[{"lid":…,"id":…}]}.</summary>
    static List<string> CaseEntryIds(JsonNode? body) =>
        (body?["data"] as JsonArray ?? []).Select(e => (string?)e?["id"]).OfType<string>().ToList();

    static IResult CasesError(int status, string detail) =>
        Results.Json(new { errors = new[] { new { status = status.ToString(), detail } } }, statusCode: status);
}

public sealed record StoredCase(Guid Id, Guid AgencyId, string Title, DateTime CreatedOn, Guid OwnerId)
{
    public HashSet<string> EvidenceIds { get; } = [];
    public Dictionary<string, StoredFolder> Folders { get; } = [];
    /// <summary>Member id → member type.</summary>
    public Dictionary<string, string> AccessList { get; } = [];
}

public sealed record StoredFolder(string Id, string Name, string? ParentId)
{
    public HashSet<string> EvidenceIds { get; } = [];
}

public sealed partial class Store
{
    /// <summary>The cases of all agencies by id.</summary>
    public Dictionary<Guid, StoredCase> Cases { get; } = [];
}

// Stand-in for the partner evidence service's Evidence API (not the real server): list and get evidence,
// download its files, the upload steps (create, attach file, blocks, complete file, complete evidence),
// restoring archived evidence and organizing (title, tags, categories), over an in-memory store.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapEvidence(WebApplication app, Store store)
    {
        app.MapGet("/v1/agencies/{agencyId:guid}/evidence", (Guid agencyId, string? title, string? tag, Guid? caseId, string? folderId, int? offset, int? limit) =>
        {
            lock (store.Sync)
            {
                // A folder id keeps the evidence put in that folder of the case, else a case id the evidence that case holds (none for an unknown case or folder).
                var inCase = folderId is not null
                    ? store.Cases.Values.Where(c => caseId is null || c.Id == caseId).Select(c => c.Folders.GetValueOrDefault(folderId)?.EvidenceIds).FirstOrDefault(ids => ids is not null) ?? []
                    : caseId is { } id ? store.Cases.GetValueOrDefault(id)?.EvidenceIds ?? [] : null;
                var found = store.EvidenceItems.Values
                    .Where(e => e.AgencyId == agencyId && (title is null || e.Title.Contains(title, StringComparison.OrdinalIgnoreCase)) && (tag is null || e.Tags.Contains(tag)))
                    .Where(e => inCase is null || inCase.Contains(e.Id.ToString()))
                    .OrderBy(e => e.UploadedOn).ToList();
                var page = found.Skip(offset ?? 0).Take(limit ?? 100).Select(EvidenceJson).ToArray();
                return Results.Json(new { data = page, meta = new { count = found.Count } });
            }
        });

        app.MapGet("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}", (Guid agencyId, Guid evidenceId) =>
        {
            lock (store.Sync)
                return store.FindEvidence(agencyId, evidenceId) is { } evidence ? Results.Json(new { data = EvidenceJson(evidence) }) : Results.NotFound();
        });

        app.MapGet("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/files/{fileId:guid}", (Guid agencyId, Guid evidenceId, Guid fileId) =>
        {
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId)?.Files.FirstOrDefault(f => f.Id == fileId) is not { Content: { } content } file)
                    return Results.NotFound();
                return Results.File(content, file.MimeType, file.Name);
            }
        });

        // Upload: create the evidence, attach a file, write its blocks, complete the file, complete the evidence.
        app.MapPost("/v1/agencies/{agencyId:guid}/evidence", async (Guid agencyId, HttpRequest request) =>
        {
            var body = await ReadJsonAsync(request);
            var metadata = body?["metadata"];
            if (body?["ingestion"]?["uniqueKey"] is null || metadata?["title"] is null)
                return Results.BadRequest();
            var evidence = new EvidenceRecord(Guid.NewGuid(), agencyId, (string)metadata["title"]!)
            {
                ExternalId = (string?)metadata["externalId"]?["id"],
                RecordedOn = (string?)metadata["recordedOn"],
            };
            evidence.Tags.AddRange(metadata["tags"]?.AsArray().Select(t => (string)t!["name"]!) ?? []);
            evidence.Categories.AddRange(metadata["categories"]?.AsArray().Select(c => (string)c!["name"]!) ?? []);
            lock (store.Sync)
                store.EvidenceItems[evidence.Id] = evidence;
            return Results.Json(new { id = evidence.Id });
        });

        app.MapPost("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/files", async (Guid agencyId, Guid evidenceId, HttpRequest request) =>
        {
            var body = await ReadJsonAsync(request);
            var mediaType = body?["mediaType"];
            var mimeType = (string?)(mediaType?["video"] ?? mediaType?["other"])?["mimeType"];
            if (body?["name"] is null || body["size"] is null || mimeType is null)
                return Results.BadRequest();
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId) is not { Status: "uploading" } evidence)
                    return Results.NotFound();
                var file = new EvidenceFileRecord(Guid.NewGuid(), (string)body["name"]!, (long)body["size"]!, mimeType)
                {
                    Duration = (decimal?)mediaType?["video"]?["duration"],
                };
                evidence.Files.Add(file);
                return Results.Json(new { id = file.Id });
            }
        });

        app.MapPost("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/files/{fileId:guid}", async (Guid agencyId, Guid evidenceId, Guid fileId, HttpRequest request) =>
        {
            JsonNode? header;
            try { header = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.Headers["X-File-Block"].ToString()))); }
            catch (FormatException) { return Results.BadRequest(); }
            catch (JsonException) { return Results.BadRequest(); }
            var stream = new MemoryStream();
            await request.Body.CopyToAsync(stream);
            int index = (int)header!["index"]!;
            long size = (long)header["size"]!;
            if (stream.Length != size)
                return Results.Json(new { code = "BLOCK_SIZE_MISMATCH" }, statusCode: 400);
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId)?.Files.FirstOrDefault(f => f.Id == fileId) is not { Content: null } file)
                    return Results.NotFound();
                file.Blocks[index] = stream.ToArray();
            }
            return Results.Json(new { index, size });
        });

        app.MapPost("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/files/{fileId:guid}/complete-file", (Guid agencyId, Guid evidenceId, Guid fileId) =>
        {
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId)?.Files.FirstOrDefault(f => f.Id == fileId) is not { } file)
                    return Results.NotFound();
                var content = file.Blocks.OrderBy(b => b.Key).SelectMany(b => b.Value).ToArray();
                // Blocks are numbered from 0 without gaps and together hold the size given when the file was attached.
                if (content.LongLength != file.Size || file.Blocks.Keys.Max() != file.Blocks.Count - 1)
                    return Results.Json(new { code = "INCOMPLETE_FILE" }, statusCode: 400);
                file.Content = content;
                return Results.Json(new { name = file.Name, size = file.Size });
            }
        });

        app.MapPost("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/complete-evidence", (Guid agencyId, Guid evidenceId) =>
        {
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId) is not { } evidence)
                    return Results.NotFound();
                if (evidence.Files.Count == 0 || evidence.Files.Any(f => f.Content is null))
                    return Results.Json(new { code = "FILES_NOT_COMPLETE" }, statusCode: 400);
                evidence.Status = "active";
                return Results.Json(new { id = evidence.Id });
            }
        });

        // Restore: the named evidence items of the agency come back from the archive, ready again.
        app.MapPut("/v1/agencies/{agencyId:guid}/evidence-hydration", async (Guid agencyId, HttpRequest request) =>
        {
            var ids = ((await ReadJsonAsync(request))?["data"]?["attributes"]?["evidenceIds"] as JsonArray ?? [])
                .Select(id => Guid.TryParse((string?)id, out var evidenceId) ? evidenceId : Guid.Empty).ToList();
            if (ids.Count == 0)
                return Results.BadRequest();
            lock (store.Sync)
            {
                var items = ids.Select(id => store.FindEvidence(agencyId, id)).ToList();
                if (items.Any(e => e is null))
                    return Results.NotFound();
                foreach (var evidence in items.Where(e => e!.Status == "archived_v2"))
                    evidence!.Status = "active";
                return Results.NoContent();
            }
        });

        // Organize: title, tags, categories.
        app.MapPatch("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/title", async (Guid agencyId, Guid evidenceId, HttpRequest request) =>
        {
            if ((string?)(await ReadJsonAsync(request))?["title"] is not { Length: > 0 } title)
                return Results.BadRequest();
            lock (store.Sync)
            {
                if (store.FindEvidence(agencyId, evidenceId) is not { } evidence)
                    return Results.NotFound();
                evidence.Title = title;
                return Results.Ok();
            }
        });

        app.MapPost("/v2/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/tags", (Guid agencyId, Guid evidenceId, HttpRequest request) =>
            ChangeList(store, agencyId, evidenceId, request, "tags", e => e.Tags, add: true));
        app.MapDelete("/v1/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/tags", (Guid agencyId, Guid evidenceId, HttpRequest request) =>
            ChangeList(store, agencyId, evidenceId, request, "tags", e => e.Tags, add: false));
        app.MapPost("/v2/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/relationships/categories", (Guid agencyId, Guid evidenceId, HttpRequest request) =>
            ChangeList(store, agencyId, evidenceId, request, "categories", e => e.Categories, add: true));
        app.MapDelete("/v2/agencies/{agencyId:guid}/evidence/{evidenceId:guid}/relationships/categories", (Guid agencyId, Guid evidenceId, HttpRequest request) =>
            ChangeList(store, agencyId, evidenceId, request, "categories", e => e.Categories, add: false));
    }

    static async Task<IResult> ChangeList(Store store, Guid agencyId, Guid evidenceId, HttpRequest request, string name, Func<EvidenceRecord, List<string>> list, bool add)
    {
        if ((await ReadJsonAsync(request))?[name] is not JsonArray values)
            return Results.BadRequest();
        lock (store.Sync)
        {
            if (store.FindEvidence(agencyId, evidenceId) is not { } evidence)
                return Results.NotFound();
            var items = list(evidence);
            foreach (var value in values.Select(v => (string)v!))
            {
                if (!add) items.Remove(value);
                else if (!items.Contains(value)) items.Add(value);
            }
            return Results.Json(new Dictionary<string, object> { [name] = items.ToArray() });
        }
    }

    static async Task<JsonNode?> ReadJsonAsync(HttpRequest request)
    {
        try { return await JsonNode.ParseAsync(request.Body); }
        catch (JsonException) { return null; }
    }

    static object EvidenceJson(EvidenceRecord e) => new
    {
        id = e.Id.ToString(),
        type = "evidence",
        attributes = new
        {
            title = e.Title,
            externalId = e.ExternalId,
            status = e.Status,
            size = e.Files.Where(f => f.Content is not null).Sum(f => f.Size),
            uploadedOn = e.UploadedOn.ToString("o"),
            recordedOn = e.RecordedOn,
        },
        relationships = new
        {
            files = new { data = e.Files.Where(f => f.Content is not null).Select(f => new { id = f.Id, type = "file", attributes = new { fileType = "MasterCopy" } }).ToArray() },
        },
    };
}

/// <summary>An evidence item of the stand-in; its status is "uploading" until the upload is completed.</summary>
public sealed class EvidenceRecord(Guid id, Guid agencyId, string title)
{
    public Guid Id { get; } = id;
    public Guid AgencyId { get; } = agencyId;
    public string Title { get; set; } = title;
    public string? ExternalId { get; init; }
    public string? RecordedOn { get; init; }
    public DateTimeOffset UploadedOn { get; } = DateTimeOffset.UtcNow;
    public string Status { get; set; } = "uploading";
    public List<string> Tags { get; } = [];
    public List<string> Categories { get; } = [];
    public List<EvidenceFileRecord> Files { get; } = [];
}

/// <summary>A file of an evidence item: its blocks while uploading, its content once completed.</summary>
public sealed class EvidenceFileRecord(Guid id, string name, long size, string mimeType)
{
    public Guid Id { get; } = id;
    public string Name { get; } = name;
    public long Size { get; } = size;
    public string MimeType { get; } = mimeType;
    /// <summary>The play length in seconds that the upload gave for a video file.</summary>
    public decimal? Duration { get; init; }
    public Dictionary<int, byte[]> Blocks { get; } = [];
    public byte[]? Content { get; set; }
}

public sealed partial class Store
{
    /// <summary>The evidence items by id.</summary>
    public Dictionary<Guid, EvidenceRecord> EvidenceItems { get; } = [];

    public EvidenceRecord? FindEvidence(Guid agencyId, Guid evidenceId) =>
        EvidenceItems.TryGetValue(evidenceId, out var evidence) && evidence.AgencyId == agencyId ? evidence : null;
}

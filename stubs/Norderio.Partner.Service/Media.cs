// Stand-in for the partner evidence service's media streaming: a streaming session token for a file, and
// the file's inline stream at the address built from that token. Not the real server.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapMedia(WebApplication app, Store store)
    {
        app.MapGet("/media/fileStreamStartUris", (Guid partnerId, Guid evidenceId, Guid fileId) =>
        {
            if (!store.MediaFiles.TryGetValue((evidenceId, fileId), out var file))
                return Results.NotFound();
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            store.StreamingSessions[token] = (partnerId, evidenceId, fileId);
            return Results.Json(new { streamingSessionToken = token, media = new { duration = file.Duration } });
        });

        // The player fetches this address without a bearer token: the session token in the path grants it.
        app.MapGet("/partner/{partnerId:guid}/evidence/{evidenceId:guid}/file/{fileId:guid}/inline/{token}/{autoRotate:bool}/{autoFixPts:bool}",
            (Guid partnerId, Guid evidenceId, Guid fileId, string token) =>
                store.StreamingSessions.TryGetValue(token, out var session) && session == (partnerId, evidenceId, fileId)
                && store.MediaFiles.TryGetValue((evidenceId, fileId), out var file)
                    ? Results.Bytes(file.Content, file.ContentType)
                    : Results.NotFound())
            .AllowAnonymous();
    }
}

public sealed record MediaFileRecord(byte[] Content, string ContentType, float Duration);

public sealed partial class Store
{
    /// <summary>The streamable files, by (evidence id, file id).</summary>
    public ConcurrentDictionary<(Guid EvidenceId, Guid FileId), MediaFileRecord> MediaFiles { get; } = new();

    /// <summary>The issued streaming session tokens and the file each grants.</summary>
    public ConcurrentDictionary<string, (Guid PartnerId, Guid EvidenceId, Guid FileId)> StreamingSessions { get; } = new();
}

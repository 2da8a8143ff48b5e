// Stand-in for the partner evidence service's media streaming: a streaming session token for a completed file
// of an evidence item in the store (the partner id is the evidence's agency id), and the file's inline stream
// at the address built from that token. Not the real server.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapMedia(WebApplication app, Store store)
    {
        app.MapGet("/media/fileStreamStartUris", (Guid partnerId, Guid evidenceId, Guid fileId) =>
        {
            lock (store.Sync)
            {
                if (store.FindEvidence(partnerId, evidenceId)?.Files.FirstOrDefault(f => f.Id == fileId) is not { Content: not null } file)
                    return Results.NotFound();
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                store.StreamingSessions[token] = (partnerId, evidenceId, fileId);
                return Results.Json(new { streamingSessionToken = token, media = new { duration = file.Duration } });
            }
        });

        // The player fetches this address without a bearer token: the session token in the path grants it.
        app.MapGet("/partner/{partnerId:guid}/evidence/{evidenceId:guid}/file/{fileId:guid}/inline/{token}/{autoRotate:bool}/{autoFixPts:bool}",
            (Guid partnerId, Guid evidenceId, Guid fileId, string token) =>
            {
                lock (store.Sync)
                    return store.StreamingSessions.TryGetValue(token, out var session) && session == (partnerId, evidenceId, fileId)
                        && store.FindEvidence(partnerId, evidenceId)?.Files.FirstOrDefault(f => f.Id == fileId) is { Content: { } content } file
                            ? Results.Bytes(content, file.MimeType, enableRangeProcessing: true)
                            : Results.NotFound();
            })
            .AllowAnonymous();
    }
}

public sealed partial class Store
{
    /// <summary>The issued streaming session tokens and the file each grants.</summary>
    public ConcurrentDictionary<string, (Guid PartnerId, Guid EvidenceId, Guid FileId)> StreamingSessions { get; } = new();
}

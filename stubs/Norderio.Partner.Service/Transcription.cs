// Stand-in for the partner evidence service's transcription: requests for a transcript of an evidence item,
// their status, and the finished transcript. The transcribing itself is done by the test through
// Store.CompleteTranscription, in place of the real service's worker. Not the real server.
using System.Collections.Concurrent;

namespace Norderio.Partner.Service;

public static partial class PartnerService
{
    static partial void MapTranscription(WebApplication app, Store store)
    {
        app.MapPost("/evidence/{evidenceId:guid}/{agencyId:guid}/transcription", (Guid evidenceId, Guid agencyId, TranscriptionRequest? body) =>
        {
            store.Transcriptions[(evidenceId, agencyId)] = new TranscriptionRecord(body?.Locale ?? "en-US");
            return Results.Accepted();
        });

        app.MapGet("/{evidenceId:guid}/{agencyId:guid}/status", (Guid evidenceId, Guid agencyId) =>
            store.Transcriptions.TryGetValue((evidenceId, agencyId), out var t)
                ? Results.Json(new { data = new { status = t.Status, version = t.Version, verified = false, locale = t.Locale } })
                : Results.NotFound());

        app.MapGet("/{evidenceId:guid}/{agencyId:guid}", (Guid evidenceId, Guid agencyId) =>
        {
            if (!store.Transcriptions.TryGetValue((evidenceId, agencyId), out var t) || t.Words is null)
                return Results.NotFound();
            var elements = t.Words.Select(w => new { type = "word", value = w.Text, ts = w.Start, end_ts = w.End, confidence = w.Confidence, edited = false });
            return Results.Json(new
            {
                data = new
                {
                    norderioMonologues = new[] { new { elements = elements.ToList() } },
                    originalProvider = "manual",
                    speakerIdMapping = new { },
                    verified = false,
                    version = t.Version,
                    averageConfidenceScore = t.Words.Count == 0 ? 0 : t.Words.Average(w => w.Confidence)
                }
            });
        });
    }
}

public sealed record TranscriptionRequest(string? Locale);

public sealed record TranscribedWord(string Text, double Start, double End, double Confidence);

/// <summary>A transcription request; Words is set once it is transcribed.</summary>
public sealed record TranscriptionRecord(string Locale, string Status = "Submitted", int Version = 0, IReadOnlyList<TranscribedWord>? Words = null);

public sealed partial class Store
{
    /// <summary>The transcription requests, by (evidence id, agency id).</summary>
    public ConcurrentDictionary<(Guid EvidenceId, Guid AgencyId), TranscriptionRecord> Transcriptions { get; } = new();

    /// <summary>Finishes a submitted request with the given words (what the service's transcriber does).</summary>
    public void CompleteTranscription(Guid evidenceId, Guid agencyId, IReadOnlyList<TranscribedWord> words) =>
        Transcriptions.AddOrUpdate((evidenceId, agencyId),
            _ => throw new InvalidOperationException("No transcription was requested for this evidence."),
            (_, t) => t with { Status = "Completed", Version = t.Version + 1, Words = words });
}

using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Transcription.Api;
using Norderio.Partner.Api.Client.Transcription.Model;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Transcription API classes over an HttpClient against the partner service stand-in.</summary>
public sealed class TranscriptionApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();

    /// <summary>
    /// A property, not a field: each read issues a fresh access token, so each API object gets its
    /// own configuration.
    /// </summary>
    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    [Fact]
    public async Task SubmitThenReadStatusAndTranscript()
    {
        // Fresh ids keep this test's transcription apart from others in the shared Store.
        Guid evidenceId = Guid.NewGuid(), agencyId = Guid.NewGuid();
        var discover = new DiscoverApi(_Http, Configuration);

        await new ManageApi(_Http, Configuration).SubmitTranscriptionRequestAsync(evidenceId, agencyId, new SubmitTranscriptionRequestRequest(TranscriptLocale.EnUS));
        var submitted = await discover.GetTranscriptionStatusAsync(evidenceId, agencyId);
        // Completion is written into the Store directly, between the two status reads. The first
        // read must still show Submitted.
        service.Store.CompleteTranscription(evidenceId, agencyId, [new("Stop", 1.5, 1.9, 0.9), new("there", 2.0, 2.4, 0.7)]);
        var completed = await discover.GetTranscriptionStatusAsync(evidenceId, agencyId);
        var transcript = await discover.GetTranscriptionAsync(evidenceId, agencyId);

        Assert.Equal((TranscriptStatus.Submitted, TranscriptLocale.EnUS), (submitted.Data.Status, submitted.Data.Locale));
        Assert.Equal((TranscriptStatus.Completed, 1), (completed.Data.Status, completed.Data.VarVersion));
        var words = Assert.Single(transcript.Data.NorderioMonologues).Elements;
        Assert.Equal(["Stop", "there"], words.Select(w => w.Value));
        // The second word's 2.0 and 2.4 must come back exactly as stored.
        Assert.Equal((NorderioElement.TypeEnum.Word, 2.0, 2.4), (words[1].Type, words[1].TStart, words[1].TEnd));
    }
}

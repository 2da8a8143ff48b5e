using Microsoft.Extensions.DependencyInjection;
using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Extensions;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>Streaming evidence through IPartnerClient as the app resolves it (AddNorderioPartnerClient), against the stand-in.</summary>
public sealed class MediaApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>
{
    [Fact]
    public async Task UploadedEvidenceStreamsItsBytes()
    {
        var agencyId = Guid.NewGuid();
        // 300,000 random bytes, so a stream that drops, truncates or reorders bytes fails the
        // equality check at the end.
        var content = new byte[300_000];
        Random.Shared.NextBytes(content);
        // A fresh GUID name keeps parallel runs from sharing a file. The .mp4 extension matches
        // the video/mp4 type sent with it.
        var file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4"));
        await File.WriteAllBytesAsync(file.FullName, content);
        using var provider = service.ClientServices();
        using var scope = provider.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<IPartnerClient>();
        try
        {
            var uploaded = await client.Evidence.UploadStore.UploadEvidenceAsync(agencyId, new UploadEvidenceRequest(
                new UploadEvidenceMetadata("Stream test", Guid.NewGuid(), DateTime.UtcNow), new UploadEvidenceFileData(file, "video/mp4", 12.5m)));

            // The path of StreamingLocator: the evidence's streaming file, its start information, then the
            // streaming address rebased onto the client's base address, which the player reads.
            var evidence = await client.Evidence.Discover.GetEvidenceAsync(agencyId, uploaded.EvidenceId);
            // The ! and .Value mean evidence without a streaming file fails the test here, not
            // later.
            var fileId = evidence.GetStreamingFileId()!.Value;
            var start = await client.Media.GetMediaStartInformationAsync(agencyId, uploaded.EvidenceId, fileId);
            var uri = client.Media.GetStreamingUri(agencyId, uploaded.EvidenceId, fileId, start.StreamingSessionToken, true, true);
            using var player = new HttpClient();
            var streamed = await player.GetByteArrayAsync(new Uri(provider.GetRequiredService<PartnerApiClientOptions>().BaseAddress, uri.PathAndQuery));

            // The 12.5m duration sent at upload comes back as a float. 12.5 is exact in binary, so
            // a direct equality check holds.
            Assert.Equal(12.5f, start.Media.Duration);
            Assert.Equal(content, streamed);
        }
        finally
        {
            // Runs even when the upload or stream fails, so the temp file is always removed.
            file.Delete();
        }
    }
}

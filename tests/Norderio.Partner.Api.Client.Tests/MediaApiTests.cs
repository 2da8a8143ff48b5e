using Norderio.Partner.Api.Client.Media.Api;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Media API class over an HttpClient against the partner service stand-in.</summary>
public sealed class MediaApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();

    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    [Fact]
    public async Task StreamingUriServesTheFile()
    {
        Guid partnerId = Guid.NewGuid(), evidenceId = Guid.NewGuid(), fileId = Guid.NewGuid();
        byte[] content = [0, 0, 0, 24, 102, 116, 121, 112];
        service.Store.MediaFiles[(evidenceId, fileId)] = new MediaFileRecord(content, "video/mp4", 12.5f);
        var media = new MediaApi(_Http, Configuration);

        var start = await media.GetMediaStartInformationAsync(partnerId, evidenceId, fileId);
        var uri = await media.GetStreamingUriAsync(partnerId, evidenceId, fileId, autoRotate: true, autoFixPts: false);
        // The player reads the address with no bearer token; the app rebases it onto the client's base address.
        using var player = new HttpClient();
        var streamed = await player.GetByteArrayAsync(new Uri(service.BaseAddress, uri.PathAndQuery));

        Assert.Equal(12.5f, start.Media.Duration);
        Assert.EndsWith("/true/false", uri.AbsolutePath);
        Assert.Equal(content, streamed);
    }
}

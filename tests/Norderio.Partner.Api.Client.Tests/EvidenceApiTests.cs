using Norderio.Partner.Api.Client.Evidence.Api;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Shared.Utility;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Evidence API classes over an HttpClient against the partner service stand-in.</summary>
public sealed class EvidenceApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();
    /// <summary>
    /// A new agency per test instance keeps other tests' evidence out of the lists.
    /// </summary>
    private readonly Guid _AgencyId = Guid.NewGuid();

    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    /// <summary>Puts a completed evidence item with one file into the stand-in.</summary>
    private EvidenceRecord Seed(string title, byte[] content)
    {
        // Status "active" is read back as EvidenceStatus.Active.
        var evidence = new EvidenceRecord(Guid.NewGuid(), _AgencyId, title) { Status = "active" };
        // The file's size is the content length, so three bytes give Size 3.
        evidence.Files.Add(new EvidenceFileRecord(Guid.NewGuid(), title + ".mp4", content.Length, "video/mp4") { Content = content });
        lock (service.Store.Sync)
            service.Store.EvidenceItems[evidence.Id] = evidence;
        return evidence;
    }

    [Fact]
    public async Task ListAndGetEvidence()
    {
        var wanted = Seed("Dashcam 12", [1, 2, 3]);
        Seed("Bodycam 7", [4]);
        var discover = new DiscoverApi(_Http, Configuration);

        // The filter "dashcam" matches "Dashcam 12" despite the case and leaves "Bodycam 7" out.
        var list = await discover.ListEvidenceAsync(_AgencyId, title: "dashcam");
        var evidence = await discover.GetEvidenceAsync(_AgencyId, wanted.Id);

        Assert.Equal(1, list.Meta.Count);
        Assert.Equal(wanted.Id.ToString(), Assert.Single(list.Data).Id);
        Assert.Equal("Dashcam 12", evidence.Data.Attributes.Title);
        Assert.Equal(EvidenceStatus.Active, evidence.Data.Attributes.Status);
        Assert.Equal(3, evidence.Data.Attributes.Size);
        var file = Assert.Single(evidence.Data.Relationships.Files.Data);
        // The single file is reported with the file type "MasterCopy".
        Assert.Equal((wanted.Files[0].Id, "MasterCopy"), (file.Id, file.Attributes.FileType));
    }

    [Fact]
    public async Task DownloadEvidenceFile()
    {
        var content = new byte[200_000];
        // Random content, so a misplaced or repeated chunk makes the comparison fail.
        Random.Shared.NextBytes(content);
        var evidence = Seed("Interview", content);
        var reports = new List<double>();
        using var output = new MemoryStream();

        var name = await new DiscoverApi(_Http, Configuration).DownloadEvidenceFileAsync(
            _AgencyId, evidence.Id, evidence.Files[0].Id, output, new SimpleProgress<double>(reports.Add));

        Assert.Equal("Interview.mp4", name);
        Assert.Equal(content, output.ToArray());
        // The last progress report is 1.0, the whole file.
        Assert.Equal(1.0, reports[^1]);
    }

    [Fact]
    public async Task UploadEvidenceInBlocks()
    {
        // Larger than one 5 MiB block, so the file goes up in two blocks.
        var content = new byte[5 * 1024 * 1024 + 1000];
        Random.Shared.NextBytes(content);
        var file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4"));
        await File.WriteAllBytesAsync(file.FullName, content);
        try
        {
            long sent = 0;
            var request = new UploadEvidenceRequest(
                new UploadEvidenceMetadata("Upload test", Guid.NewGuid(), DateTime.UtcNow) { Tags = ["traffic"] },
                new UploadEvidenceFileData(file, "video/mp4"));

            var result = await new UploadStoreApi(_Http, Configuration).UploadEvidenceAsync(
                _AgencyId, request, new SimpleProgress<long>(size => Interlocked.Add(ref sent, size)));

            Assert.Equal(content.Length, sent);
            var stored = service.Store.FindEvidence(_AgencyId, result.EvidenceId)!;
            Assert.Equal("active", stored.Status);
            Assert.Equal(["traffic"], stored.Tags);
            Assert.Equal(content, Assert.Single(stored.Files).Content);
        }
        finally
        {
            // The temp file is removed even when the upload fails.
            file.Delete();
        }
    }

    [Fact]
    public async Task OrganizeEvidence()
    {
        var evidence = Seed("Untitled", [0]);
        var organize = new OrganizeApi(_Http, Configuration);

        // This call takes the ids as strings.
        await organize.UpdateEvidenceTitleAsync(_AgencyId.ToString(), evidence.Id.ToString(), new UpdateEvidenceTitleRequest("Scene A"));
        await organize.AddEvidenceTagsAsync(_AgencyId, evidence.Id, new AddEvidenceTagsRequest(["red", "blue"]));
        // Removal takes the same request type as adding and returns the tags left, here only
        // "blue".
        var tags = await organize.RemoveEvidenceTagsAsync(_AgencyId, evidence.Id, new AddEvidenceTagsRequest(["red"]));
        var categories = await organize.V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostAsync(
            _AgencyId, evidence.Id, new V2AgenciesAgencyIdEvidenceEvidenceIdRelationshipsCategoriesPostRequest(["Traffic"]));

        var title = (await new DiscoverApi(_Http, Configuration).GetEvidenceAsync(_AgencyId, evidence.Id)).Data.Attributes.Title;
        Assert.Equal("Scene A", title);
        Assert.Equal(["blue"], tags.Tags);
        Assert.Equal(["Traffic"], categories.Categories);
    }

    [Fact]
    public async Task FailedRequestThrowsApiException()
    {
        var discover = new DiscoverApi(_Http, Configuration);

        var notFound = await Assert.ThrowsAsync<ApiException>(() => discover.GetEvidenceAsync(_AgencyId, Guid.NewGuid()));
        // A configuration holding only the base path carries no credentials, so the service
        // answers 401.
        var unauthorized = await Assert.ThrowsAsync<ApiException>(() =>
            new DiscoverApi(_Http, new Configuration { BasePath = Configuration.BasePath }).ListEvidenceAsync(_AgencyId));

        Assert.Equal(404, notFound.ErrorCode);
        Assert.Contains("GetEvidence", notFound.Message);
        Assert.Equal(401, unauthorized.ErrorCode);
    }
}

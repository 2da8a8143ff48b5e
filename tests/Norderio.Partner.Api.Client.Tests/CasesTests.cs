using Norderio.Partner.Api.Client.Cases.Api;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>
/// The Cases API (Discover, Manage, Share) over an HttpClient against the stand-in: cases, their evidence, folders
/// and access lists, and the error path of a failed request.
/// </summary>
public sealed class CasesTests : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();
    private readonly DiscoverApi _Discover;
    private readonly ManageApi _Manage;
    private readonly ShareApi _Share;
    private readonly Guid _AgencyId = Guid.NewGuid();

    public CasesTests(PartnerServiceFixture service)
    {
        var configuration = new Configuration { BasePath = service.BaseAddress.ToString(), AccessToken = service.Store.IssueToken(false).AccessToken };
        _Discover = new DiscoverApi(_Http, configuration);
        _Manage = new ManageApi(_Http, configuration);
        _Share = new ShareApi(_Http, configuration);
    }

    public void Dispose() => _Http.Dispose();

    private async Task<Guid> CreateCaseAsync(string title, Guid? agencyId = null) =>
        (await _Manage.V2AgenciesAgencyIdCasesPostAsync(agencyId ?? _AgencyId, new V2AgenciesAgencyIdCasesPostRequest(title))).Data.Id;

    [Fact]
    public async Task ListCases_ReturnsTheAgencysCasesOnly()
    {
        var first = await CreateCaseAsync("Burglary");
        var second = await CreateCaseAsync("Arson");
        await CreateCaseAsync("Elsewhere", Guid.NewGuid());

        var response = await _Discover.ListCasesAsync(_AgencyId);

        Assert.Equal([(second, "Arson"), (first, "Burglary")], response.Data.Select(c => (c.Id, c.Attributes.Title)));
        Assert.Equal(2, response.Meta.Count);
    }

    [Fact]
    public async Task GetCase_ReturnsTheCreatedCase_AlsoThroughCore()
    {
        var caseId = await CreateCaseAsync("Theft");

        var response = await _Discover.GetCaseAsync(_AgencyId, caseId);
        var core = await ((ICoreApiAsync)_Discover).GetCaseAsync(caseId, _AgencyId, expand: null, fields: null);

        Assert.Equal(caseId, response.Data.Id);
        Assert.Equal("Theft", response.Data.Attributes.Title);
        Assert.Equal((caseId, "Theft"), (core.Data.Id, core.Data.Attributes.Title));
    }

    [Fact]
    public async Task AddEvidenceToCase_ListsTheEvidenceOnTheCase()
    {
        var caseId = await CreateCaseAsync("Robbery");
        var evidenceId = Guid.NewGuid().ToString();

        await _Manage.AddEvidenceToCaseAsync(_AgencyId, caseId, new AddEvidenceToCaseRequest([new($"id{evidenceId}", evidenceId)]));

        var evidence = await _Discover.ListCaseEvidenceAsync(_AgencyId, caseId);
        Assert.Equal([evidenceId], evidence.Data.Select(e => e.Id));
    }

    [Fact]
    public async Task GetOrCreateFolder_CreatesTheFolderOnce_TheSecondCallFindsIt()
    {
        var caseId = await CreateCaseAsync("Fraud");
        ICasesApi cases = new CasesApi(_Discover, _Manage, _Share);

        var created = await cases.GetOrCreateFolder(_AgencyId, caseId, "Uploads");
        var found = await cases.GetOrCreateFolder(_AgencyId, caseId, "Uploads");

        Assert.NotNull(created);
        Assert.Equal(created, found);
        var folder = Assert.Single((await _Discover.ListFoldersAsync(_AgencyId, caseId)).Data);
        Assert.Equal((created.ToString(), "Uploads"), (folder.Id, folder.Attributes.Name));
    }

    [Fact]
    public async Task ShareCase_AddsTheMembersToTheAccessList()
    {
        var caseId = await CreateCaseAsync("Assault");
        var members = new V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest([new("user-1", "user"), new("group-1", "group")]);

        await _Share.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostAsync(_AgencyId, caseId, members);

        var accessList = await _Share.V2AgenciesAgencyIdCasesCaseIdAccessListGetAsync(_AgencyId, caseId);
        Assert.Equal([("group-1", "group"), ("user-1", "user")], accessList.Data.Select(m => (m.Id, m.Type)));
    }

    [Fact]
    public async Task FailedRequest_ThrowsApiExceptionWithTheStatus()
    {
        var error = await Assert.ThrowsAsync<ApiException>(() => _Discover.GetCaseAsync(_AgencyId, Guid.NewGuid()));

        Assert.Equal(404, error.ErrorCode);
        Assert.Contains("GetCase", error.Message);
    }
}

/*
 * Drives the Cases and Evidence client APIs end to end against the service hosted by the shared
 * fixture. Each test instance builds its own service provider and scope, resolves the client from
 * that scope, and disposes both in Dispose. A fresh random agency id per instance keeps other
 * tests' cases out of list and count assertions. Evidence records are written straight into the
 * fixture's store under its Sync lock, then reached only through client calls.
 */
using Microsoft.Extensions.DependencyInjection;
using Norderio.Partner.Api.Client.Cases.Api;
using Norderio.Partner.Api.Client.Cases.Model;
using Norderio.Partner.Api.Client.Evidence.Model;
using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>
/// The Cases API (Discover, Manage, Share, GetOrCreateFolder) through IPartnerClient as the app resolves it
/// (AddNorderioPartnerClient, client-credentials sign-in), against the stand-in: cases, their evidence, folders and
/// access lists, restoring their evidence, and the error path of a failed request.
/// </summary>
public sealed class CasesTests : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly ServiceProvider _Provider;
    private readonly IServiceScope _Scope;
    private readonly IPartnerClient _Client;
    private readonly ICasesApi _Cases;
    private readonly PartnerServiceFixture _Service;
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own agency and sees
    /// only the cases it created.
    /// </summary>
    private readonly Guid _AgencyId = Guid.NewGuid();

    public CasesTests(PartnerServiceFixture service)
    {
        _Service = service;
        _Provider = service.ClientServices();
        // The client is resolved from a scope rather than the root provider, so services it needs
        // with scoped lifetime can be created.
        _Scope = _Provider.CreateScope();
        _Client = _Scope.ServiceProvider.GetRequiredService<IPartnerClient>();
        _Cases = _Client.Cases;
    }

    public void Dispose()
    {
        // The scope is disposed before the provider that created it.
        _Scope.Dispose();
        _Provider.Dispose();
    }

    /// <summary>
    /// Posts a case with the given title and returns the new case's id. It uses the test's agency
    /// unless another agency id is passed.
    /// </summary>
    private async Task<Guid> CreateCaseAsync(string title, Guid? agencyId = null) =>
        (await _Cases.Manage.V2AgenciesAgencyIdCasesPostAsync(agencyId ?? _AgencyId, new V2AgenciesAgencyIdCasesPostRequest(title))).Data.Id;

    [Fact]
    public async Task ListCases_ReturnsTheAgencysCasesOnly()
    {
        var first = await CreateCaseAsync("Burglary");
        var second = await CreateCaseAsync("Arson");
        // This case belongs to a different random agency and must appear neither in the list nor
        // in the count.
        await CreateCaseAsync("Elsewhere", Guid.NewGuid());

        var response = await _Cases.Discover.ListCasesAsync(_AgencyId);

        Assert.Equal([(second, "Arson"), (first, "Burglary")], response.Data.Select(c => (c.Id, c.Attributes.Title)));
        // Meta.Count is the service's total, so it must also leave out the other agency's case.
        Assert.Equal(2, response.Meta.Count);
    }

    [Fact]
    public async Task RestoreEvidence_TheHydrateRequestIsAccepted()
    {
        // The archived status gives the hydrate request an archived item to act on.
        var archived = new EvidenceRecord(Guid.NewGuid(), _AgencyId, "Archived clip") { Status = "archived_v2" };
        // The fixture's store is shared across the class and is read by the service while it
        // handles requests, so writes take its Sync lock.
        lock (_Service.Store.Sync)
            _Service.Store.EvidenceItems[archived.Id] = archived;

        // As CaseListViewModel.RestoreEvidenceAsync sends it: a "hydrate" action naming the one item.
        var response = await _Client.Evidence.Organize.HydrateEvidenceWithHttpInfoAsync(_AgencyId,
            new HydrateEvidenceRequest(new HydrateEvidenceRequestData("hydrate", new HydrateEvidenceRequestDataAttributes([archived.Id]))));

        // The WithHttpInfo variant returns the raw response, so the test can check that the
        // hydrate answered 204 No Content.
        Assert.Equal(System.Net.HttpStatusCode.NoContent, response.StatusCode);
    }

    [Fact]
    public async Task GetCase_ReturnsTheCreatedCase_AlsoThroughCore()
    {
        var caseId = await CreateCaseAsync("Theft");

        var response = await _Cases.Discover.GetCaseAsync(_AgencyId, caseId);
        // The cast reaches the same case through the core interface, which takes the case id
        // before the agency id; expand and fields are passed as null.
        var core = await ((ICoreApiAsync)_Cases.Discover).GetCaseAsync(caseId, _AgencyId, expand: null, fields: null);

        Assert.Equal(caseId, response.Data.Id);
        Assert.Equal("Theft", response.Data.Attributes.Title);
        Assert.Equal((caseId, "Theft"), (core.Data.Id, core.Data.Attributes.Title));
    }

    [Fact]
    public async Task AddEvidenceToCase_ListsTheEvidenceOnTheCase()
    {
        var caseId = await CreateCaseAsync("Robbery");
        EvidenceRecord inCase = new(Guid.NewGuid(), _AgencyId, "In the case");
        lock (_Service.Store.Sync)
            _Service.Store.EvidenceItems[inCase.Id] = inCase;

        // As EvidenceUploadService adds an upload to its case, and CaseListViewModel.GetCaseEvidenceAsync lists it.
        await _Cases.Manage.AddEvidenceToCaseAsync(_AgencyId, caseId, new AddEvidenceToCaseRequest([new($"id{inCase.Id}", inCase.Id.ToString())]));
        // Every filter is null except the case id, which is passed as a string, so only evidence
        // attached to that case is listed.
        var listed = await _Client.Evidence.Discover.ListEvidenceAsync(_AgencyId, null, null, null, null, null, null, null, null, null, null, null, null, null,
                                                                      caseId.ToString(), null, null, null, null, null, null, null, null, 0);

        Assert.Equal([inCase.Id.ToString()], listed.Data.Select(e => e.Id.ToString()));
        // The count confirms that no other evidence in the agency is attached to the case.
        Assert.Equal(1, listed.Meta.Count);
    }

    [Fact]
    public async Task AddEvidenceToFolder_ListsTheEvidenceInTheFolder()
    {
        var caseId = await CreateCaseAsync("Smuggling");
        // GetOrCreateFolder returns a nullable id, and .Value assumes a folder was created.
        var folderId = (await _Cases.GetOrCreateFolder(_AgencyId, caseId, "Uploads"))!.Value;
        EvidenceRecord inFolder = new(Guid.NewGuid(), _AgencyId, "In the folder");
        lock (_Service.Store.Sync)
            _Service.Store.EvidenceItems[inFolder.Id] = inFolder;

        // As EvidenceUploadService puts an upload in its folder, and CaseListViewModel.LoadCaseEvidenceAsync lists the folder.
        await _Cases.Manage.AddEvidenceToFolderAsync(_AgencyId, caseId, folderId, new AddEvidenceToFolderRequest([new($"id{inFolder.Id}", inFolder.Id.ToString())]));
        // Named arguments filter by both case and folder, so the item must have been placed in
        // that folder of that case.
        var listed = await _Client.Evidence.Discover.ListEvidenceAsync(_AgencyId, caseId: caseId.ToString(), folderId: folderId.ToString());

        Assert.Equal([inFolder.Id.ToString()], listed.Data.Select(e => e.Id.ToString()));
    }

    [Fact]
    public async Task GetOrCreateFolder_CreatesTheFolderOnce_TheSecondCallFindsIt()
    {
        var caseId = await CreateCaseAsync("Fraud");
        var created = await _Cases.GetOrCreateFolder(_AgencyId, caseId, "Uploads");
        var found = await _Cases.GetOrCreateFolder(_AgencyId, caseId, "Uploads");

        Assert.NotNull(created);
        // The second call with the same name must find the existing folder instead of creating
        // another one.
        Assert.Equal(created, found);
        // Assert.Single fails if the two calls left two folders named Uploads.
        var folder = Assert.Single((await _Cases.Discover.ListFoldersAsync(_AgencyId, caseId)).Data);
        // The listed folder id is a string, so it is compared with the text of the created id.
        Assert.Equal((created.ToString(), "Uploads"), (folder.Id, folder.Attributes.Name));
    }

    [Fact]
    public async Task LinkCaseToFolder_PostsToTheFoldersOfTheGivenCase()
    {
        var caseId = await CreateCaseAsync("Forgery");

        // The case's folder route answers, with a 400 for a body that names no folder; a path without the case is a 404.
        var error = await Assert.ThrowsAsync<ApiException>(() => ((ManageApi)_Cases.Manage)
            .V3AgenciesAgencyIdCasesCaseIdRelationshipsFoldersPostAsync(_AgencyId, caseId, new V2AgenciesAgencyIdCasesPostRequest("Forgery")));

        // ErrorCode carries the HTTP status as an int.
        Assert.Equal(400, error.ErrorCode);
    }

    [Fact]
    public async Task ShareCase_AddsTheMembersToTheAccessList()
    {
        var caseId = await CreateCaseAsync("Assault");
        // One user and one group are posted in a single request.
        var members = new V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostRequest([new("user-1", "user"), new("group-1", "group")]);

        await _Cases.Share.V2AgenciesAgencyIdCasesCaseIdAccessListMembersPostAsync(_AgencyId, caseId, members);

        var accessList = await _Cases.Share.V2AgenciesAgencyIdCasesCaseIdAccessListGetAsync(_AgencyId, caseId);
        // The access list is compared in the order the service returns it, which puts the group
        // first.
        Assert.Equal([("group-1", "group"), ("user-1", "user")], accessList.Data.Select(m => (m.Id, m.Type)));
    }

    [Fact]
    public async Task FailedRequest_ThrowsApiExceptionWithTheStatus()
    {
        // A random case id was never created, so the lookup fails with 404.
        var error = await Assert.ThrowsAsync<ApiException>(() => _Cases.Discover.GetCaseAsync(_AgencyId, Guid.NewGuid()));

        Assert.Equal(404, error.ErrorCode);
        // The exception message names the failing operation.
        Assert.Contains("GetCase", error.Message);
    }
}

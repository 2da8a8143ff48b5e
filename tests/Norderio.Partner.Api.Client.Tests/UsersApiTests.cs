using Norderio.Partner.Api.Client.Shared;
using Norderio.Partner.Api.Client.Users.Api;
using Norderio.Partner.Api.Client.Users.Model;
using Norderio.Partner.Service;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Users API classes over an HttpClient against the partner service stand-in.</summary>
public sealed class UsersApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();
    /// <summary>
    /// xUnit builds a new instance per test, so each test lists its own agency and never sees users
    /// seeded by another.
    /// </summary>
    private readonly Guid _AgencyId = Guid.NewGuid();

    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    private UserRecord Seed(Guid agencyId, string first, string last, string badge)
    {
        var user = new UserRecord(Guid.NewGuid(), agencyId, first, last, badge, first + "@agency.test", first.ToLowerInvariant());
        // Written straight into the shared Store. The indexer overwrites any user with the same
        // id.
        service.Store.Users[user.Id] = user;
        return user;
    }

    [Fact]
    public async Task ListAndGetAgencyUsers()
    {
        var ann = Seed(_AgencyId, "Ann", "Berg", "B-17");
        Seed(_AgencyId, "Carl", "Dahl", "D-4");
        // A user of another agency must stay out of both listings.
        Seed(Guid.NewGuid(), "Eve", "Falk", "F-1");
        var discover = new DiscoverApi(_Http, Configuration);

        var all = await discover.ListUsersAsync(_AgencyId);
        var byBadge = await discover.ListUsersAsync(_AgencyId, badgeNumber: "B-17");
        var user = await discover.GetUserAsync(_AgencyId, ann.Id);

        // The expected order follows the seeding order: Berg first, then Dahl.
        Assert.Equal(["Berg", "Dahl"], all.Data.Select(u => u.Attributes.LastName));
        Assert.Equal(ann.Id, Assert.Single(byBadge.Data).Id);
        Assert.Equal(("Ann", "B-17"), (user.Data.Attributes.FirstName, user.Data.Attributes.BadgeNumber));
    }

    [Fact]
    public async Task LookUpUsersOfOtherAgencies()
    {
        var otherAgency = Guid.NewGuid();
        var owner = Seed(otherAgency, "Gus", "Holm", "H-9");

        // The same user appears twice: once with the owning agency, once with the calling agency.
        // Only the owning pair may match, hence the single result.
        var found = await new DiscoverApi(_Http, Configuration).UsersExternalAsync(_AgencyId, new UsersExternalRequest(
        [
            new UsersExternalRequestDataInner(id: owner.Id.ToString(), attributes: new UsersExternalRequestDataInnerAttributes(agencyId: otherAgency.ToString())),
            new UsersExternalRequestDataInner(id: owner.Id.ToString(), attributes: new UsersExternalRequestDataInnerAttributes(agencyId: _AgencyId.ToString())),
        ]));

        var user = Assert.Single(found.Data);
        Assert.Equal((owner.Id.ToString(), otherAgency.ToString(), "Holm"), (user.Id, user.Attributes.Domain, user.Attributes.LastName));
    }

    [Fact]
    public async Task UnknownUserFailsWithApiException()
    {
        // A random id never seeded, so the 404 must surface as an ApiException carrying the status
        // code.
        var error = await Assert.ThrowsAsync<ApiException>(() => new DiscoverApi(_Http, Configuration).GetUserAsync(_AgencyId, Guid.NewGuid()));

        Assert.Equal(404, error.ErrorCode);
    }
}

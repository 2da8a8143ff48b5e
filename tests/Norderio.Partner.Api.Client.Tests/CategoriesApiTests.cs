using Norderio.Partner.Api.Client.Categories.Api;
using Norderio.Partner.Api.Client.Categories.Model;
using Norderio.Partner.Api.Client.Shared;

namespace Norderio.Partner.Api.Client.Tests;

/// <summary>The Categories API classes over an HttpClient against the partner service stand-in.</summary>
public sealed class CategoriesApiTests(PartnerServiceFixture service) : IClassFixture<PartnerServiceFixture>, IDisposable
{
    private readonly HttpClient _Http = new();

    /// <summary>
    /// Each use builds the configuration anew from the fixture.
    /// </summary>
    private Configuration Configuration => service.ClientConfiguration();

    public void Dispose() => _Http.Dispose();

    [Fact]
    public async Task CreateThenListCategories()
    {
        // A new agency, so the list holds only this test's category although the fixture is
        // shared.
        var agencyId = Guid.NewGuid();

        var created = await new ManageApi(_Http, Configuration).CreateCategoryAsync(agencyId, new CreateCategoryRequest("Traffic stop"));
        var list = await new DiscoverApi(_Http, Configuration).ListCategoriesAsync(agencyId);

        var category = Assert.Single(list.Data);
        Assert.Equal((created.Data.Id, "Traffic stop"), (category.Id, category.Attributes.Name));
    }
}

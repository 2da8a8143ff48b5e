/*
 * Fetches an agency's categories from the partner API in a single request and streams each one, as
 * a Category built from its name, into the async-loading collection. If the API throws its
 * exception type, the error is logged with the agency id and the sequence ends empty.
 */
using Norderio.Partner.Api.Client;
using INPUT.Collections;
using INPUT.Properties;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;

namespace INPUT.ViewModels.Cases;

public class CategoriesCollection(Guid agencyId, IPartnerClient partnerClient, ILocalizer localizer, ILogger<CategoriesCollection> logger) : AsyncCollection<Category>
{
    public Guid AgencyId { get; } = agencyId;

    public IPartnerClient PartnerClient { get; } = partnerClient;

    public ILocalizer Localizer { get; } = localizer;

    public ILogger<CategoriesCollection> Logger { get; } = logger;

    protected override async IAsyncEnumerable<Category> LoadData([EnumeratorCancellation] CancellationToken token)
    {
        List<Category> categories = [];

        try
        {
            var response = await PartnerClient.Categories.Discover.ListCategoriesAsync(AgencyId, token).ConfigureAwait(false);
            categories = response.Data.Select(d => new Category(d.Attributes.Name)).ToList();
        }
        catch (Norderio.Partner.Api.Client.Shared.ApiException ex)
        {
            Log.ErrorLoadingCategories(Logger, AgencyId, ex);
        }

        // Results are buffered and yielded after the try block because C# forbids yield return
        // inside a try that has a catch clause.
        foreach (var category in categories)
        {
            yield return category;
        }
    }
}

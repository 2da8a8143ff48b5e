/*
 * Groups the category discover and manage clients behind ICategoriesApi; the constructor throws
 * ArgumentNullException for a null client, so both properties are always set afterwards.
 */
namespace Norderio.Partner.Api.Client;

public class CategoriesApi : ICategoriesApi
{
    public CategoriesApi(Categories.Api.DiscoverApi discoverApi,
                         Categories.Api.ManageApi manage)
    {
        if (discoverApi == null)
            throw new ArgumentNullException("discoverApi");
        if (manage == null)
            throw new ArgumentNullException("manage");

        Discover = discoverApi;
        Manage = manage;
    }

    public Categories.Api.IDiscoverApiAsync Discover { get; }
    public Categories.Api.IManageApiAsync Manage { get; }
}

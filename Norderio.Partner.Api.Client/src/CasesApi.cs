/*
 * Bundles the case-related API clients behind one ICasesApi object, rejecting null ones in the
 * constructor and exposing each through a getter-only property.
 */
namespace Norderio.Partner.Api.Client;

public class CasesApi : ICasesApi
{
    public CasesApi(Cases.Api.DiscoverApi discoverApi,
                    Cases.Api.ManageApi manage,
                    Cases.Api.ShareApi share)
    {
        if (discoverApi == null)
            throw new ArgumentNullException("discoverApi");
        if (manage == null)
            throw new ArgumentNullException("manage");
        if (share == null)
            throw new ArgumentNullException("share");

        Discover = discoverApi;
        // Core reuses the discover client, seen through its ICoreApiAsync interface, so no
        // separate core client is injected.
        Core = discoverApi;
        Manage = manage;
        Share = share;
    }

    public Cases.Api.IDiscoverApiAsync Discover { get; }
    public Cases.Api.ICoreApiAsync Core { get; }
    public Cases.Api.IManageApiAsync Manage { get; }
    public Cases.Api.IShareApiAsync Share { get; }
}

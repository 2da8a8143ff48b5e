/*
 * Wraps the single e-form discover client behind IEformsApi, throwing ArgumentNullException when
 * it is null.
 */
namespace Norderio.Partner.Api.Client;

public class EformsApi : IEformsApi
{
    public EformsApi(Eforms.Api.DiscoverApi discoverApi)
    {
        if (discoverApi == null)
            throw new ArgumentNullException("discoverApi");

        Discover = discoverApi;
    }

    public Eforms.Api.IDiscoverApiAsync Discover { get; }
}

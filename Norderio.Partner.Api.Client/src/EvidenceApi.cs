/*
 * Groups the four evidence clients behind IEvidenceApi. Arguments are checked for null in
 * parameter order, so the first null one names the exception; all four are then stored in
 * getter-only properties.
 */
namespace Norderio.Partner.Api.Client;

public class EvidenceApi : IEvidenceApi
{
    public EvidenceApi(Evidence.Api.DiscoverApi discover,
                       Evidence.Api.OrganizeApi organize,
                       Evidence.Api.ShareApi share,
                       Evidence.Api.UploadStoreApi uploadStore)
    {
        if (discover == null)
            throw new ArgumentNullException("discover");
        if (organize == null)
            throw new ArgumentNullException("organize");
        if (share == null)
            throw new ArgumentNullException("share");
        if (uploadStore == null)
            throw new ArgumentNullException("uploadStore");

        Discover = discover;
        Organize = organize;
        Share = share;
        UploadStore = uploadStore;
    }

    /// <summary>
    /// Discover and UploadStore are exposed through the extended async interfaces, unlike Organize
    /// and Share.
    /// </summary>
    public Evidence.Api.IDiscoverApiExtendedAsync Discover { get; }
    public Evidence.Api.IOrganizeApiAsync Organize { get; }
    public Evidence.Api.IShareApiAsync Share { get; }
    public Evidence.Api.IUploadStoreApiExtendedAsync UploadStore { get; }
}

namespace Norderio.Partner.Api.Client.Evidence.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    public interface IUploadStoreApi : IUploadStoreApiSync, IUploadStoreApiAsync
    {
    }
}

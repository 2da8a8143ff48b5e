/*
 * Supplies a map API key asynchronously; the cancellation token is optional.
 */
namespace INPUT.Mapping;

public interface IMapLicensingService
{
    Task<string> GetApiKeyAsync(CancellationToken token = default);
}

/*
 * Contract for listing default regions and for resolving, asynchronously and cancellably, the
 * instrumentation key for a chosen region id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Services.ApplicationInsights
{
    public interface IRegionProvider
    {
        Task<IReadOnlyList<Region>> GetDefaultRegionsAsync();
        Task<string> GetInstrumentationKeyForRegionAsync(string selectedRegionId, CancellationToken token = default);
    }
}

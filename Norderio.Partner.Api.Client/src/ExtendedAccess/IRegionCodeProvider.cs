using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Partner.Api.Client.Authentication;

namespace Norderio.Partner.Api.Client.ExtendedAccess;

/// <summary>
/// Provides region aware URLs system-wide.
/// </summary>
public interface IRegionCodeProvider
{
    /// <summary>
    /// Retrieves the agency's region code from the system, for the given agency domain.
    /// </summary>
    Task<string> GetRegionCodeAsync(string agencyDomain, CancellationToken cancellationToken = default);
}

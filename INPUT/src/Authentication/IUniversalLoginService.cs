/*
 * Contract that logs in against an agency domain and returns an AuthResult; the call can be
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using INPUT.Utilities;

namespace INPUT.Authentication;

public interface IUniversalLoginService
{
    public Task<AuthResult> Login(string agencyDomain, CancellationToken cancellationToken);
}

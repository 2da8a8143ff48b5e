using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Authentication;

public interface IAuthenticationProvider
{
    /// <summary>
    /// Can be cancelled, since sign-in may wait on the user.
    /// </summary>
    Task<AuthResult> GetAuthResult(CancellationToken token);
}

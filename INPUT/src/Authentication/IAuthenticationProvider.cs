using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Authentication;

public interface IAuthenticationProvider
{
    /// <summary>
    /// Can be cancelled, since sign-in may wait on the user.
    /// </summary>
    Task<AuthResult> GetAuthResult(CancellationToken token);

    /// <summary>
    /// The result of the login in use (its agency id and name); null before a login succeeds.
    /// </summary>
    AuthResult? SelectedAgency { get; }
}

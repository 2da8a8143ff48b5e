/*
 * Contract for holding a token response, recording authentication success or failure, and setting
 * request headers from the held token.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

namespace Norderio.Partner.Api.Client.Authentication;

public interface ITokenManager
{
    bool HasToken { get; }
    void AuthenticationFailure();
    void AuthenticationSuccess(TokenResponse tokenResponse);
    bool TryGetToken([NotNullWhen(true)] out TokenResponse? tokenResponse);
    void SetHeaders(HttpRequestMessage request);
}

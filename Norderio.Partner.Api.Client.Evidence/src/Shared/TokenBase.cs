namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// The base for all tokens.
    /// </summary>
    public abstract class TokenBase
    {
    }
}

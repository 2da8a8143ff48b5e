namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Http Methods supported by Client
/// </summary>
public partial class HttpMethod
{
    /// <summary>
    /// HTTP DELETE
    /// </summary>
    public const string Delete = "DELETE";

    /// <summary>
    /// HTTP GET
    /// </summary>
    public const string Get = "GET";

    /// <summary>
    /// HTTP POST
    /// </summary>
    public const string Post = "POST";

    /// <summary>
    /// HTTP PUT
    /// </summary>
    public const string Put = "PUT";

    /// <summary>
    /// HTTP HEAD
    /// </summary>
    public const string Head = "HEAD";

    /// <summary>
    /// HTTP OPTIONS
    /// </summary>
    public const string Options = "OPTIONS";

    /// <summary>
    /// HTTP CONNECT
    /// </summary>
    public const string Connect = "CONNECT";

    /// <summary>
    /// HTTP PATCH
    /// </summary>
    public const string Patch = "PATCH";
}

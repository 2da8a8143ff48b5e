namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Represents configuration aspects required to interact with the API endpoints.
/// </summary>
public interface IApiAccessor
{
    /// <summary>
    /// Gets or sets the configuration object
    /// </summary>
    IReadableConfiguration Configuration { get; set; }
}

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Represents a MultipartFormData boundary in bytes
/// </summary>
public class MultipartFormDataBoundary
{
    /// <summary>
    /// Boundary for string contents
    /// </summary>
    public byte[] Value { get; set; }
}

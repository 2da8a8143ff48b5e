using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Represents a MultipartFormData payload part
/// </summary>
public class MultipartFormDataPart
{
    /// <summary>
    /// Boundary for the MultipartFormData payload part
    /// </summary>
    public MultipartFormDataBoundary Boundary { get; set; }

    /// <summary>
    /// MultipartFormData payload part headers
    /// </summary>
    public IDictionary<string, IEnumerable<string>> Headers { get; set; }

    /// <summary>
    /// MultipartFormData payload part content
    /// </summary>
    public byte[] Content { get; set; }
}

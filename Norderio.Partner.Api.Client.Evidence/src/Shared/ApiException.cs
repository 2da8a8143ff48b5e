using System.ComponentModel.DataAnnotations;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// A base implementation of exception that has a status code and other impl
/// details.
/// </summary>
public partial class ApiException : System.Exception
{
    /// <summary>
    /// Constructs an APIException.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="errorCode"></param>
    /// <param name="innerException"></param>
    public ApiException(string message, int errorCode = 0, System.Exception innerException = null) :
        base(message, innerException)
    {
        // ErrorCode defaults to 0 when no status is known, so 0 means no HTTP status rather than a
        // status of zero.
        ErrorCode = errorCode;
    }

    /// <summary>
    /// Constructs an APIException with an error code and a message.
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="message"></param>
    public ApiException(int errorCode, string message) :
        base(message)
    {
        // Note the argument order: the code comes first here and the message first in the other
        // constructor.
        ErrorCode = errorCode;
    }

    /// <summary>
    /// Gets or sets the error code (HTTP status code)
    /// </summary>
    public int ErrorCode { get; set; }

    /// <summary>
    /// Gets or sets the error content (body json object)
    /// </summary>
    public virtual object ErrorContent { get; set; }
}

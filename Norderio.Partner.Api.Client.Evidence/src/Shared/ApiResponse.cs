using System.Collections.Generic;
using System.Net;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// API Response
/// </summary>
public interface IApiResponse
{
    /// <summary>
    /// Gets the status code (HTTP status code)
    /// </summary>
    /// <value>The status code.</value>
    HttpStatusCode StatusCode { get; }

    /// <summary>
    /// Gets the reason phrase (HTTP status message). This will have a value only in .net5 and above.
    /// It will always be null in older .net versions like net48, netstandard2_0 etc
    /// since those frameworks don't support StatusCode.ReasonPhrase
    /// </summary>
    /// <value>The reason phrase (HTTP status message).</value>
    string ReasonPhrase { get; }

    /// <summary>
    /// Gets the HTTP headers
    /// </summary>
    /// <value>HTTP headers</value>
    IDictionary<string, string> Headers { get; }

    /// <summary>
    /// Gets the HTTP footers
    /// </summary>
    /// <value>HTTP footers</value>
    IDictionary<string, string> Footers { get; }
}

/// <summary>
/// API Response
/// </summary>
public class ApiResponse : IApiResponse
{
    /// <summary>
    /// These fields are set only in the constructor and exposed read-only, so a response's status
    /// and headers never change after creation.
    /// </summary>
    private HttpStatusCode statusCode;
    private string reasonPhrase;
    private IDictionary<string, string> headers;
    private IDictionary<string, string> footers;

    #region Properties

    /// <summary>
    /// Gets the status code (HTTP status code)
    /// </summary>
    /// <value>The status code.</value>
    public HttpStatusCode StatusCode
    {
        get { return statusCode; }
    }

    /// <summary>
    /// Gets the reason phrase (HTTP status message). This will have a value only in .net5 and above.
    /// It will always be null in older .net versions like net48, netstandard2_0 etc
    /// since those frameworks don't support StatusCode.ReasonPhrase
    /// </summary>
    /// <value>The reason phrase (HTTP status message).</value>
    public string ReasonPhrase
    {
        get { return reasonPhrase; }
    }

    /// <summary>
    /// Gets the HTTP headers
    /// </summary>
    /// <value>HTTP headers</value>
    public IDictionary<string, string> Headers
    {
        get { return headers; }
    }

    /// <summary>
    /// Gets the HTTP footers
    /// </summary>
    /// <value>HTTP footers</value>
    public IDictionary<string, string> Footers
    {
        get { return footers; }
    }

    #endregion Properties
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse" /> class.
    /// </summary>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(HttpStatusCode statusCode, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null) :
    this(statusCode, reasonPhrase: null, headers: headers, footers: footers)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse" /> class.
    /// </summary>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="reasonPhrase">The reason phrase (HTTP status message). This will have a value only in .net5 and above.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(HttpStatusCode statusCode, string reasonPhrase, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null)
    {
        // Headers and footers are kept by reference and may be null when omitted, so readers must
        // check for null.
        this.statusCode = statusCode;
        this.reasonPhrase = reasonPhrase;
        this.headers = headers;
        this.footers = footers;
    }

    #endregion Constructors
}

/// <summary>
/// API Response
/// </summary>
public class ApiResponse<T> : ApiResponse
{
    #region Properties

    /// <summary>
    /// Gets or sets the data (parsed HTTP body)
    /// </summary>
    /// <value>The data.</value>
    public T Data { get; set; }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse" /> class.
    /// </summary>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(HttpStatusCode statusCode, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null)
        : this(default, statusCode, headers: headers, footers: footers) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse" /> class.
    /// </summary>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="reasonPhrase">The reason phrase (HTTP status message). This will have a value only in .net5 and above.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(HttpStatusCode statusCode, string reasonPhrase, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null)
        : this(default, statusCode, reasonPhrase, headers, footers) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse{T}" /> class.
    /// </summary>
    /// <param name="data">Data (parsed HTTP body)</param>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(T data, HttpStatusCode statusCode, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null)
    : this(data, statusCode, reasonPhrase: null, headers: headers, footers: footers)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResponse{T}" /> class.
    /// </summary>
    /// <param name="data">Data (parsed HTTP body)</param>
    /// <param name="statusCode">HTTP status code.</param>
    /// <param name="reasonPhrase">The reason phrase (HTTP status message). This will have a value only in .net5 and above.</param>
    /// <param name="headers">HTTP headers.</param>
    /// <param name="footers">HTTP footers.</param>
    public ApiResponse(T data, HttpStatusCode statusCode, string reasonPhrase, IDictionary<string, string> headers = null, IDictionary<string, string> footers = null)
        : base(statusCode, reasonPhrase, headers, footers)
    {
        // Data is the only settable member; for the constructors without data it stays default(T),
        // null for reference types.
        this.Data = data;
    }

    #endregion Constructors
}

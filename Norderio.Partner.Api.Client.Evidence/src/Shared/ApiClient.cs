using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Provides a default implementation of an Api client (both synchronous and asynchronous implementations),
/// encapsulating general REST accessor use cases over an <see cref="HttpClient"/>.
/// Bodies are (de)serialized with Newtonsoft.Json using <see cref="SerializerSettings"/>.
/// </summary>
public partial class ApiClient : IDisposable, ISynchronousClient, IAsynchronousClient
{
    private readonly string _baseUrl;
    private readonly HttpClientHandler _httpClientHandler;
    private readonly HttpClient _httpClient;
    /// <summary>
    /// True only when this class built the HttpClient itself; a caller-supplied client is left for
    /// its owner to dispose.
    /// </summary>
    private readonly bool _disposeClient;

    /// <summary>
    /// The base path of the service.
    /// </summary>
    public string BasePath => _baseUrl;

    /// <summary>
    /// The <see cref="System.Net.Http.HttpClient"/> requests are sent with.
    /// </summary>
    public HttpClient HttpClient => _httpClient;

    /// <summary>
    /// Specifies the settings on a <see cref="JsonSerializer" /> object.
    /// </summary>
    public JsonSerializerSettings SerializerSettings { get; set; } = new JsonSerializerSettings
    {
        // OpenAPI generated types generally hide default constructors.
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ContractResolver = new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy
            {
                OverrideSpecifiedNames = false
            }
        }
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiClient" />, defaulting to the global configurations' base url.
    /// </summary>
    public ApiClient() : this(GlobalConfiguration.Instance.BasePath)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiClient" /> with its own <see cref="HttpClient"/>.
    /// </summary>
    /// <param name="basePath">The target service's base path in URL format.</param>
    public ApiClient(string basePath)
    {
        // Null and empty are rejected, but a whitespace-only path is accepted.
        if (string.IsNullOrEmpty(basePath)) throw new ArgumentException("basePath cannot be empty");

        _httpClientHandler = new HttpClientHandler();
        // Passing true makes the client own the handler, so disposing the client also disposes the
        // handler.
        _httpClient = new HttpClient(_httpClientHandler, true);
        _disposeClient = true;
        _baseUrl = basePath;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiClient" /> over a caller-owned <see cref="HttpClient"/>.
    /// </summary>
    /// <param name="client">An instance of HttpClient.</param>
    /// <param name="basePath">The target service's base path in URL format.</param>
    /// <param name="handler">An optional instance of HttpClientHandler that is used by HttpClient.</param>
    public ApiClient(HttpClient client, string basePath, HttpClientHandler handler = null)
    {
        if (client == null) throw new ArgumentNullException("client cannot be null");
        if (string.IsNullOrEmpty(basePath)) throw new ArgumentException("basePath cannot be empty");

        _httpClientHandler = handler;
        _httpClient = client;
        _baseUrl = basePath;
    }

    /// <summary>
    /// Disposes resources if they were created by us
    /// </summary>
    public void Dispose()
    {
        if (_disposeClient)
        {
            // This also disposes the handler this class created, because the client was built
            // owning it.
            _httpClient.Dispose();
        }
    }

    private HttpRequestMessage NewRequest(System.Net.Http.HttpMethod method, string path, RequestOptions options, IReadableConfiguration configuration)
    {
        if (path == null) throw new ArgumentNullException("path");
        if (options == null) throw new ArgumentNullException("options");

        var builder = new WebRequestPathBuilder(path);
        // Values go through EscapeDataString, so a '/' in a value becomes %2F and cannot add path
        // segments. A null value becomes an empty segment.
        foreach (var parameter in options.PathParameters)
        {
            builder.WithPathParameter(parameter.Key, Uri.EscapeDataString(parameter.Value ?? string.Empty));
        }

        // Trailing slashes are trimmed from the base, so a base ending in '/' and a path starting
        // with '/' join with a single slash.
        var url = new StringBuilder(_baseUrl.TrimEnd('/')).Append(builder.Build());
        // The first pair gets '?' and later ones '&'. A key with several values is repeated, so
        // ids [1, 2] gives "?ids=1&ids=2", and a null value gives "ids=".
        var separator = '?';
        foreach (var parameter in options.QueryParameters)
        {
            foreach (var value in parameter.Value)
            {
                url.Append(separator).Append(Uri.EscapeDataString(parameter.Key)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
                separator = '&';
            }
        }

        var request = new HttpRequestMessage(method, url.ToString());

        // Read before the body is built, so Serialize can decide whether a string body is sent as
        // is or as JSON. It is null when no such header was given.
        options.HeaderParameters.TryGetValue("Content-Type", out var contentType);
        // Data takes precedence: when it is set, file and form parameters are not sent.
        if (options.Data != null)
        {
            request.Content = Serialize(options.Data, contentType);
        }
        else if (options.FileParameters != null && options.FileParameters.Count > 0)
        {
            // With files present, form fields travel as string parts next to the files in the same
            // multipart body.
            var multipart = new MultipartFormDataContent();
            foreach (var parameter in options.FormParameters ?? [])
                multipart.Add(new StringContent(parameter.Value ?? string.Empty), parameter.Key);
            foreach (var file in options.FileParameters)
                multipart.Add(Serialize(file.Value, null), file.Key, file.Value.Name ?? file.Key);
            request.Content = multipart;
        }
        else if (options.FormParameters != null && options.FormParameters.Count > 0)
        {
            // Form URL encoding is used only when there is neither Data nor a file.
            request.Content = new FormUrlEncodedContent(options.FormParameters);
        }

        // Default headers go in first, so the per-request headers below can replace them.
        if (configuration?.DefaultHeaders != null)
        {
            foreach (var header in configuration.DefaultHeaders)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        foreach (var header in options.HeaderParameters)
        {
            // Content-Type belongs to the content headers, so it is set on the body. Without a
            // body it is dropped. Parse throws FormatException on a malformed value.
            if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
            {
                if (request.Content != null)
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                continue;
            }

            // The header is removed before it is added, so a per-request value replaces a default
            // header instead of adding a second value.
            request.Headers.Remove(header.Key);
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }

        if (options.Cookies != null && options.Cookies.Count > 0)
        {
            // All cookies share one header; for example, {a: 1, b: 2} gives "a=1; b=2".
            request.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", options.Cookies.Select(c => c.Key + "=" + c.Value)));
        }

        return request;
    }

    /// <summary>
    /// Case order matters: a FileParameter with a stream is checked before its bytes, and a missing
    /// byte array becomes an empty body.
    /// </summary>
    private HttpContent Serialize(object data, string contentType)
    {
        switch (data)
        {
            case FileParameter file when file.Content != null:
                return new StreamContent(file.Content);
            case FileParameter file:
                return new ByteArrayContent(file.ContentBytes ?? Array.Empty<byte>());
            case Stream stream:
                return new StreamContent(stream);
            case byte[] bytes:
                return new ByteArrayContent(bytes);
            // A string is sent raw only without a JSON content type. With one, it is serialized,
            // so "abc" goes out quoted as "\"abc\"".
            case string text when contentType == null || !ClientUtils.IsJsonMime(contentType):
                return new StringContent(text, Encoding.UTF8);
            default:
                var content = new StringContent(JsonConvert.SerializeObject(data, SerializerSettings), Encoding.UTF8);
                // Serialized bodies are labelled application/json here. A Content-Type request
                // header still overrides this in NewRequest.
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return content;
        }
    }

    private static Dictionary<string, string> ReadHeaders(HttpResponseMessage response)
    {
        // Header names are matched ignoring case. Content headers are written last and win on a
        // name clash. Several values are joined with commas.
        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var header in response.Headers)
        {
            headers[header.Key] = string.Join(",", header.Value);
        }
        if (response.Content != null)
        {
            foreach (var header in response.Content.Headers)
            {
                headers[header.Key] = string.Join(",", header.Value);
            }
        }
        return headers;
    }

    private async Task<ApiResponse<T>> ExecAsync<T>(System.Net.Http.HttpMethod method, string path, RequestOptions options, IReadableConfiguration configuration, CancellationToken cancellationToken)
    {
        using var request = NewRequest(method, path, options, configuration);
        // Stream and FileParameter results return once the headers arrive, so the body is not
        // buffered. The caller then owns the response through the returned stream.
        var streamed = typeof(T) == typeof(Stream) || typeof(T) == typeof(FileParameter);
        var response = await _httpClient.SendAsync(request, streamed ? HttpCompletionOption.ResponseHeadersRead : HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
        var headers = ReadHeaders(response);

        if (!response.IsSuccessStatusCode)
        {
            // A failing status throws nothing: the body is discarded, and only status, reason and
            // headers come back with default data.
            response.Dispose();
            return new ApiResponse<T>(default(T), response.StatusCode, response.ReasonPhrase, headers);
        }

        object data;
        if (typeof(T) == typeof(Stream))
        {
            data = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        }
        else if (typeof(T) == typeof(FileParameter))
        {
            // The extended filename* is preferred. Quotes are trimmed from the plain name, and
            // "file" is used when neither is given.
            var name = response.Content.Headers.ContentDisposition?.FileNameStar ?? response.Content.Headers.ContentDisposition?.FileName?.Trim('"');
            data = new FileParameter(ClientUtils.SanitizeFilename(name ?? "file"), await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false));
        }
        else
        {
            // Only buffered results dispose the response here, because the streamed branches still
            // read from it.
            using (response)
            {
                if (typeof(T) == typeof(byte[]))
                {
                    data = await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    // Everything that is not a Stream, FileParameter or byte array is read into a
                    // string first. A string result returns that text unparsed.
                    var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                    if (typeof(T) == typeof(string))
                        data = text;
                    else
                        data = string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text, SerializerSettings);
                }
            }
        }

        // After disposal, only StatusCode and ReasonPhrase are read, and neither needs the
        // content.
        return new ApiResponse<T>((T)data, response.StatusCode, response.ReasonPhrase, headers);
    }

    private ApiResponse<T> Exec<T>(System.Net.Http.HttpMethod method, string path, RequestOptions options, IReadableConfiguration configuration)
    {
        // Every await in ExecAsync uses ConfigureAwait(false), so blocking here does not wait on
        // the caller's synchronization context.
        return ExecAsync<T>(method, path, options, configuration, CancellationToken.None).GetAwaiter().GetResult();
    }

    #region IAsynchronousClient
    /// <inheritdoc />
    public Task<ApiResponse<T>> GetAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Get, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> GetAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Get, path, options, configuration, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PostAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Post, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PostAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Post, path, options, configuration, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PutAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Put, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PutAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Put, path, options, configuration, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PatchAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Patch, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> PatchAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Patch, path, options, configuration, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> DeleteAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Delete, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> DeleteAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Delete, path, options, configuration, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> HeadAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Head, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> HeadAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Head, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> OptionsAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Options, path, options, null, cancellationToken);
    /// <inheritdoc />
    public Task<ApiResponse<T>> OptionsAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default) => ExecAsync<T>(System.Net.Http.HttpMethod.Options, path, options, null, cancellationToken);

    /// <inheritdoc />
    public async Task<ApiResponse<object>> PostMultipartAsync(string path, IEnumerable<MultipartFormDataPart> partInfo, MultipartFormDataRequest payload, CancellationToken cancellationToken = default)
    {
        // Parts are added without a name, so each part's own headers must carry its disposition. A
        // null Content becomes an empty part.
        var content = new MultipartFormDataContent();
        foreach (var part in partInfo ?? Enumerable.Empty<MultipartFormDataPart>())
        {
            var partContent = new ByteArrayContent(part.Content ?? Array.Empty<byte>());
            foreach (var header in part.Headers ?? new Dictionary<string, IEnumerable<string>>())
            {
                partContent.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            content.Add(partContent);
        }

        // No path or query parameters are applied; path is appended to the trimmed base as given.
        using var request = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, _baseUrl.TrimEnd('/') + path) { Content = content };
        using var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
        // The body is read whatever the status and returned as raw text. Unlike ExecAsync, it is
        // neither deserialized nor dropped on failure.
        var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        return new ApiResponse<object>(text, response.StatusCode, response.ReasonPhrase, ReadHeaders(response));
    }
    #endregion IAsynchronousClient

    #region ISynchronousClient
    /// <inheritdoc />
    public ApiResponse<T> GetAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Get, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Get<T>(string path, RequestOptions options, IReadableConfiguration configuration = null) => Exec<T>(System.Net.Http.HttpMethod.Get, path, options, configuration);
    /// <inheritdoc />
    public ApiResponse<T> PostAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Post, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Post<T>(string path, RequestOptions options, IReadableConfiguration configuration = null) => Exec<T>(System.Net.Http.HttpMethod.Post, path, options, configuration);
    /// <inheritdoc />
    public ApiResponse<T> PutAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Put, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Put<T>(string path, RequestOptions options, IReadableConfiguration configuration = null) => Exec<T>(System.Net.Http.HttpMethod.Put, path, options, configuration);
    /// <inheritdoc />
    public ApiResponse<T> PatchAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Patch, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Patch<T>(string path, RequestOptions options, IReadableConfiguration configuration = null) => Exec<T>(System.Net.Http.HttpMethod.Patch, path, options, configuration);
    /// <inheritdoc />
    public ApiResponse<T> DeleteAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Delete, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Delete<T>(string path, RequestOptions options, IReadableConfiguration configuration = null) => Exec<T>(System.Net.Http.HttpMethod.Delete, path, options, configuration);
    /// <inheritdoc />
    public ApiResponse<T> HeadAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Head, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Head<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Head, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> OptionsAsStream<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Options, path, options, null);
    /// <inheritdoc />
    public ApiResponse<T> Options<T>(string path, RequestOptions options) => Exec<T>(System.Net.Http.HttpMethod.Options, path, options, null);
    /// <inheritdoc />
    public ApiResponse<object> PostMultipart(string path, IEnumerable<MultipartFormDataPart> partInfo, MultipartFormDataRequest payload) => PostMultipartAsync(path, partInfo, payload).GetAwaiter().GetResult();
    #endregion ISynchronousClient
}

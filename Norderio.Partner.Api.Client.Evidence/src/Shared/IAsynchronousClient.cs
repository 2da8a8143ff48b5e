using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Contract for Asynchronous REST client implementations.
/// </summary>
public interface IAsynchronousClient
{
    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> GetAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> GetAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> PostAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> PostAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> PutAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> PutAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> PatchAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> PatchAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> DeleteAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> DeleteAsync<T>(string path, RequestOptions options, IReadableConfiguration configuration = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> HeadAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> HeadAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<T>> OptionsAsStreamAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    Task<ApiResponse<T>> OptionsAsync<T>(string path, RequestOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to send a payload that contains multiple parts.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="partInfo"></param>
    /// <param name="payload"></param>
    /// <param name="cancellationToken">An optional cancellation token to cancel the operation.</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    Task<ApiResponse<object>> PostMultipartAsync(string path, IEnumerable<MultipartFormDataPart> partInfo, MultipartFormDataRequest payload, CancellationToken cancellationToken = default);
}

/// <summary>
/// Contract for Asynchronous REST client implementations.
/// </summary>
public interface IAsynchronousClient<TImplementation> : IAsynchronousClient
    where TImplementation : class, IHttpClientFactory
{
}

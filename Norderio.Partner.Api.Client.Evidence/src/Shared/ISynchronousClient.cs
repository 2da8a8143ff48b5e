using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared;

/// <summary>
/// Contract for Synchronous REST client implementations.
/// </summary>
public interface ISynchronousClient
{
    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> GetAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="configuration">Per-request configurable settings</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Get<T>(string path, RequestOptions options, IReadableConfiguration configuration = null);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> PostAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <param name="configuration">Per-request configurable settings</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Post<T>(string path, RequestOptions options, IReadableConfiguration configuration = null);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> PutAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Put<T>(string path, RequestOptions options, IReadableConfiguration configuration = null);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> PatchAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Patch<T>(string path, RequestOptions options, IReadableConfiguration configuration = null);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> DeleteAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Delete<T>(string path, RequestOptions options, IReadableConfiguration configuration = null);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> HeadAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Head<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve binary content (i.e. File).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<T> OptionsAsStream<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a blocking call to the API endpoint to retrieve textual content (i.e. JSON).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">Path of endpoint</param>
    /// <param name="options">Web request options</param>
    /// <returns>Content of T will be deserialized from Json using the registered Json library (System.Text.Json)</returns>
    ApiResponse<T> Options<T>(string path, RequestOptions options);

    /// <summary>
    /// Executes a non-blocking call to the API endpoint to send a payload that contains multiple parts.
    /// </summary>
    /// <param name="path"></param>
    /// <param name="partInfo"></param>
    /// <param name="payload"></param>
    /// <returns>No content is returned here because the content will be returned a the last step of the client pipeline</returns>
    ApiResponse<object> PostMultipart(string path, IEnumerable<MultipartFormDataPart> partInfo, MultipartFormDataRequest payload);
}

/// <summary>
/// Contract for Synchronous REST client implementations.
/// </summary>
public interface ISynchronousClient<TImplementation> : ISynchronousClient
    where TImplementation : class, IHttpClientFactory
{
}

using System.Net.Http;
using Polly;
using Polly.Retry;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Provides a value for the <see cref="AsyncRetryPolicy{TResult}"/>
    /// </summary>
    public partial class RetryConfiguration
    {
        /// <summary>
        /// Retry policy
        /// </summary>
        public static AsyncRetryPolicy<HttpResponseMessage> AsyncRetryPolicy { get; set; }
    }
}

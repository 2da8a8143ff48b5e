using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Represents a MultipartFormData input payload
    /// </summary>
    public class MultipartFormDataRequest
    {
        #region Properties

        /// <summary>
        /// The media type
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// The MultipartFormData boundary
        /// </summary>
        public MultipartFormDataBoundary Boundary { get; set; }

        /// <summary>
        /// The payload in bytes
        /// </summary>
        public byte[][] Payloads { get; set; }

        #endregion Properties
    }
}

using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// A container for generalized request inputs used by the client
    /// </summary>
    public partial class RequestOptions
    {
        /// <summary>
        /// Parameters to be bound to path parts of the Request's URL
        /// </summary>
        public IDictionary<string, string> PathParameters { get; set; }

        /// <summary>
        /// Query parameters to be applied to the request.
        /// Keys may have 1 or more values associated.
        /// </summary>
        public IDictionary<string, List<string>> QueryParameters { get; set; }

        /// <summary>
        /// Header parameters to be applied to to the request.
        /// Keys may have 1 or more values associated.
        /// </summary>
        public IDictionary<string, string> HeaderParameters { get; set; }

        /// <summary>
        /// Form parameters to be sent along with the request.
        /// </summary>
        public IList<KeyValuePair<string, string>> FormParameters { get; set; }

        /// <summary>
        /// File parameters to be sent along with the request, as parts of a multipart form.
        /// </summary>
        public IDictionary<string, FileParameter> FileParameters { get; set; }

        /// <summary>
        /// Cookies to be sent along with the request.
        /// </summary>
        public IList<KeyValuePair<string, string>> Cookies { get; set; }

        /// <summary>
        /// Any data associated with a Request.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The media type of the request body.
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// Constructs a new <see cref="RequestOptions"/> object to be used as input to define options for an <see cref="IHttpClient"/> request.
        /// </summary>
        public RequestOptions()
        {
            // Every collection is created empty so callers can add entries without null checks;
            // Data and MediaType stay null.
            this.PathParameters = new Dictionary<string, string>();
            this.QueryParameters = new Dictionary<string, List<string>>();
            this.HeaderParameters = new Dictionary<string, string>();
            this.FormParameters = new List<KeyValuePair<string, string>>();
            this.FileParameters = new Dictionary<string, FileParameter>();
            this.Cookies = new List<KeyValuePair<string, string>>();
        }
    }
}

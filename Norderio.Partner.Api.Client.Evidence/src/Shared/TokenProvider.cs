namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Provides tokens for HTTP requests that may require an oauth, bearer or some other kind of token.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="TokenBase"/> provided by the <see cref="TokenProvider{T}"/>.</typeparam>
    public partial class TokenProvider<T> where T : TokenBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenProvider{T}" /> class.
        /// </summary>
        /// <param name="value">A token</param>
        public TokenProvider(T value)
        {
            // The token is stored as given; it may be replaced later through the setter.
            Value = value;
        }

        /// <summary>
        /// An instance of <see cref="TokenBase"/>
        /// </summary>
        public T Value { get; set; }
    }
}

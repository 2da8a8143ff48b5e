using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Media.Model;

/// <summary>
/// What a player needs to start streaming a file: the session token and the media facts.
/// </summary>
[DataContract(Name = "GetMediaStartInformation_200_response")]
public class GetMediaStartInformation200Response
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GetMediaStartInformation200Response" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected GetMediaStartInformation200Response() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetMediaStartInformation200Response" /> class.
    /// </summary>
    /// <param name="streamingSessionToken">Streaming Session Token.</param>
    /// <param name="media">media.</param>
    public GetMediaStartInformation200Response(string streamingSessionToken = default, GetMediaStartInformation200ResponseMedia media = default)
    {
        StreamingSessionToken = streamingSessionToken;
        Media = media;
    }

    /// <summary>
    /// Streaming Session Token.
    /// </summary>
    [DataMember(Name = "streamingSessionToken", EmitDefaultValue = false)]
    public string StreamingSessionToken { get; set; }

    /// <summary>
    /// Gets or Sets Media
    /// </summary>
    [DataMember(Name = "media", EmitDefaultValue = false)]
    public GetMediaStartInformation200ResponseMedia Media { get; set; }
}

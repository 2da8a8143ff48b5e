using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Media.Model;

/// <summary>
/// Facts about the streamed media.
/// </summary>
[DataContract(Name = "GetMediaStartInformation_200_response_media")]
public class GetMediaStartInformation200ResponseMedia
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GetMediaStartInformation200ResponseMedia" /> class.
    /// </summary>
    [JsonConstructorAttribute]
    protected GetMediaStartInformation200ResponseMedia() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetMediaStartInformation200ResponseMedia" /> class.
    /// </summary>
    /// <param name="duration">Duration of the media in seconds.</param>
    public GetMediaStartInformation200ResponseMedia(float? duration = default)
    {
        Duration = duration;
    }

    /// <summary>
    /// Duration of the media in seconds.
    /// </summary>
    [DataMember(Name = "duration", EmitDefaultValue = false)]
    public float? Duration { get; set; }
}

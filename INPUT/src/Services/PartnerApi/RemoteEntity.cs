namespace INPUT.Services.PartnerApi;

/// <summary>
/// A record held by the partner service; a node built from one stamps when it was updated under <see cref="UpdatedOn"/>'s name.
/// </summary>
public class RemoteEntity
{
    public DateTime UpdatedOn { get; set; }
}

using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// GroupAttributes
    /// </summary>
    [DataContract(Name = "GroupAttributes")]
    public class GroupAttributes
    {
    }
}

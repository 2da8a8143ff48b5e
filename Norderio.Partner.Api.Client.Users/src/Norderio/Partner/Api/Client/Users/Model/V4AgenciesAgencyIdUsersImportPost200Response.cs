using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// V4AgenciesAgencyIdUsersImportPost200Response
    /// </summary>
    [DataContract(Name = "V4AgenciesAgencyIdUsersImportPost200Response")]
    public class V4AgenciesAgencyIdUsersImportPost200Response
    {
    }
}

using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// V4AgenciesAgencyIdUsersImportStatusGet200Response
    /// </summary>
    [DataContract(Name = "V4AgenciesAgencyIdUsersImportStatusGet200Response")]
    public class V4AgenciesAgencyIdUsersImportStatusGet200Response
    {
    }
}

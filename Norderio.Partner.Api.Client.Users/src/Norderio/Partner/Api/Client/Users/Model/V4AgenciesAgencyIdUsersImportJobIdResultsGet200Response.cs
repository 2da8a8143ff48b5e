using System.Runtime.Serialization;

namespace Norderio.Partner.Api.Client.Users.Model
{
    /// <summary>
    /// V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response
    /// </summary>
    [DataContract(Name = "V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response")]
    public class V4AgenciesAgencyIdUsersImportJobIdResultsGet200Response
    {
    }
}

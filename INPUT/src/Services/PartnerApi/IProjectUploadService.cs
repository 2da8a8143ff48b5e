/*
 * Uploads either the whole project or a selection, asynchronously.
 */
using System.Threading.Tasks;

namespace INPUT.Services.PartnerApi;

public interface IProjectUploadService
{
    Task UploadProject();
    Task UploadSelection();
}

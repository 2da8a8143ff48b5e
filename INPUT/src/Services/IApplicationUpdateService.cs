/*
 * Contract for an asynchronous update check that returns a bool and takes a silent flag.
 */
using System.Threading.Tasks;

namespace INPUT.Services
{
    public interface IApplicationUpdateService
    {
        Task<bool> CheckForUpdate(bool silent);
    }
}

/*
 * Two asynchronous terms-and-conditions operations, a check and a display, each returning a bool.
 */
using System.Threading.Tasks;

namespace INPUT.Services
{
    public interface ITermsAndConditions
    {
        Task<bool> CheckTermsAndConditions();
        Task<bool> ShowTermsAndConditions();
    }
}

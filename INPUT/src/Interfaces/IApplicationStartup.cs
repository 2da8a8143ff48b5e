/*
 * Startup and exit hooks: OnStartup is async and receives the app, and OnExit receives the exit
 * code.
 */
using System.Threading.Tasks;
using INPUT.Utilities;

namespace INPUT.Interfaces;

public interface IApplicationStartup
{
    Task OnStartup(IApp app, AppEventArgs e);
    void OnExit(int applicationExitCode);
}

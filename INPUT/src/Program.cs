using System.Windows;
using INPUT.CommandLine;

namespace INPUT;

internal static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        var options = StartupCommands.ProcessCommandLine(args);
        // A launch that only hands over links or files goes to the instance that already runs,
        // unless --new-instance asks for a process of its own.
        if (options.Imports.PreferExistingProcess && !options.NewInstance && new ImportProcessManager().ExistingProcess is { } existingProcess)
        {
            FileImportServer.SendImports(existingProcess, options.Imports);
            return;
        }

        var splashScreen = new SplashScreen("Resources/SplashScreen.png");
        splashScreen.Show(false);
        Launcher.Main(options, splashScreen, args);
    }
}

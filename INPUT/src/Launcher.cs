/*
 * Builds a generic host that holds the startup options, a hosted file import server and scoped app
 * and importer services, then starts it. Imports listed in the options run before the App is
 * resolved and run. The splash screen closes when the app first raises WindowShown, and the host
 * is disposed once Run returns or anything throws.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Configuration.UserSecrets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using Telerik.Windows.Controls;

using INPUT.CommandLine;
using INPUT.Lib;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.Views;
using Norderio.Ffmpeg;
using System.Windows;

namespace INPUT;

internal static class Launcher
{
    public static void Main(StartupOptions options, SplashScreen? splashScreen, string[] args)
    {
        IHost host = IoCExtensions.CreateHostBuilder(args)
            .ConfigureServices(services =>
            {
                // The same options instance is handed to every service that asks for it.
                services.AddSingleton(options);
                services.AddHostedService<FileImportServer>();
                services.AddScoped<App>();
                services.AddScoped<IFileImporter, FileImporter>();
                services.AddScoped<IOpenWithImporter, OpenWithImporter>();
            })
            .Build();

        try
        {
            // Registered before Start, so the locator already holds the provider when hosted
            // services begin.
            Locator.Register(host.Services);
            host.Start();
            Norderio.Ffmpeg.Logging.Factory = host.Services.GetRequiredService<ILoggerFactory>();

            // Imports are before UI startup, because Open With opens new import errors separately.
            var importer = host.Services.GetService<IFileImporter>();
            // GetService yields null when no importer is registered, and then imports are skipped.
            if (importer is not null)
            {
                importer.Import(options.Imports);
            }

            using var app = host.Services.GetRequiredService<App>();
            app.WindowShown += OnAppWindowShown;
            app.Run();

            void OnAppWindowShown(object? sender, EventArgs e)
            {
                // Unsubscribing first limits the splash handling to the first WindowShown.
                app.WindowShown -= OnAppWindowShown;
                if (splashScreen is not null)
                {
                    // A zero duration closes the splash at once, with no fade.
                    splashScreen.Close(TimeSpan.FromSeconds(0));
                }
            }
        }
        finally
        {
            host?.Dispose();
        }
    }
}

/*
 * Application contract with a nullable main window, a method that shows a window with startup
 * options, and shutdown.
 */
using System.Windows;
using INPUT.CommandLine;

namespace INPUT.Interfaces;

public interface IApp
{
    Window? MainWindow { get; }

    void ShowWindow(StartupOptions startupOptions);

    void Shutdown();
}

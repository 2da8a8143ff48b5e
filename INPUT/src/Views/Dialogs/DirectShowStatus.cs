/*
 * A WPF control that reports whether a preferred DirectShow entry mentions the bound DVR file's
 * manufacturer and whether avisynth.dll is installed. Both flags are recomputed when the control
 * loads and again each time the main window is activated. The Activated handler is attached on
 * Loaded and detached on Unloaded, so an unloaded control stops refreshing.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.Lib.FileList;
using Microsoft.Win32;
using System.IO;

namespace INPUT.Views.Dialogs;

public class DirectShowStatus : Control
{
    private const string InfinityCctv = "Infinity CCTV";
    public static readonly DependencyProperty AviSynthFoundProperty;
    public static readonly DependencyProperty CodecFoundProperty;

    private static Dictionary<string, string> Codecs { get; } = new();

    public bool AviSynthFound
    {
        get => (bool)GetValue(AviSynthFoundProperty);
        set => SetValue(AviSynthFoundProperty, value);
    }

    public bool CodecFound
    {
        get => (bool)GetValue(CodecFoundProperty);
        set => SetValue(CodecFoundProperty, value);
    }

    private DvrFileInfo ViewModel => DataContext as DvrFileInfo;

    public DirectShowStatus()
    {
        Loaded += (_, _) =>
        {
            Application.Current.MainWindow.Activated += MainWindow_Activated;

            UpdateStatus();
        };
        Unloaded += (_, _) => { Application.Current.MainWindow.Activated -= MainWindow_Activated; };
    }

    private void MainWindow_Activated(object sender, EventArgs e)
    {
        UpdateStatus();
    }

    private void UpdateStatus()
    {
        var manufacturer = ViewModel?.Manufacturer ?? string.Empty;
        // With no manufacturer, or no DvrFileInfo as DataContext, CodecFound keeps its previous
        // value rather than being reset to false.
        if (!string.IsNullOrWhiteSpace(manufacturer))
        {
            // The match is a case-insensitive substring test, so a manufacturer "xyz" matches an
            // entry "XYZ Video Decoder".
            CodecFound = Drivers().Any(v => v.Contains(manufacturer, StringComparison.InvariantCultureIgnoreCase));
        }

        AviSynthFound = File.Exists(Path.Combine(Environment.SystemDirectory, "avisynth.dll"));
    }

    private static IEnumerable<string> Drivers()
    {
        // OpenSubKey returns null when the key is absent, and then no drivers are yielded, so
        // CodecFound becomes false.
        using var sourceKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\DirectShow\Preferred");
        if (sourceKey != null)
        {
            foreach (var driver in sourceKey.GetValueNames())
            {
                if (!Codecs.TryGetValue(driver, out var value))
                {
                    value = sourceKey.GetValue(driver)?.ToString();
                }

                if (value == null)
                {
                    continue;
                }

                yield return value;
            }
        }
    }
}

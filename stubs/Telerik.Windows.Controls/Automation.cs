// Stand-in for Telerik UI for WPF's automation switch (not served here): only the members the app uses.
// The mode is kept for the controls to read; this stand-in's controls build no automation peers of their own.

namespace Telerik.Windows.Automation.Peers
{
    public enum AutomationMode
    {
        Disabled,
        Semantic,
    }

    public static class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; } = AutomationMode.Semantic;
    }
}

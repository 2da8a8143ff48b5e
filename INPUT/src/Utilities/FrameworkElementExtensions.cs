/*
 * Runs an action once, on the element's next Loaded event: the handler removes itself before
 * calling it, and an element that is already loaded waits for a later Loaded.
 */
using System.Windows;

namespace INPUT.Utilities;
internal static class FrameworkElementExtensions
{
    public static void OnLoaded(this FrameworkElement element, Action action)
    {
        element.Loaded += OnFrameworkElementLoaded;

        void OnFrameworkElementLoaded(object sender, EventArgs ars)
        {
            element.Loaded -= OnFrameworkElementLoaded;
            action();
        }
    }
}

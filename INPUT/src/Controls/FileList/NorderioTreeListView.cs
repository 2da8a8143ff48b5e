/*
 * Makes the tree list's UI Automation peer depend on StartupOptions resolved from Locator. When
 * automation is disabled, it returns a peer named "DirectoryTreeList" that reports no children,
 * which hides the rows from automation clients.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using INPUT.CommandLine;
using INPUT.Lib;
using MaterialDesignThemes.Wpf;

namespace INPUT.Controls.FileList;

public class NorderioTreeListView : TreeListView
{
    protected override AutomationPeer OnCreateAutomationPeer()
    {
        var startupOptions = Locator.GetRequiredService<StartupOptions>();
        if (!startupOptions.EnableAutomation)
            return new DisabledAutomationPeer(this);

        return base.OnCreateAutomationPeer();
    }

    private class DisabledAutomationPeer(ListView owner) : ListViewAutomationPeer(owner)
    {
        protected override string GetNameCore()
            => "DirectoryTreeList";

        protected override List<AutomationPeer> GetChildrenCore()
            => Children;

        /// <summary>
        /// This is a static list that nothing adds to, so every instance reports zero children.
        /// </summary>
        private static List<AutomationPeer> Children { get; } = new();
    }
}

// Stand-in for Telerik UI for WPF's rich text box context menu (not served here): only the members the app uses.
// When the menu opens it raises Showing with its groups so that handlers can change the items; this stand-in
// builds no predefined groups of its own.
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls.RichTextBoxUI.Menus;

namespace Telerik.Windows.Controls.RichTextBoxUI
{
    public class ContextMenu : RadContextMenu
    {
        public event EventHandler<ContextMenuEventArgs>? Showing;

        protected override void OnOpened(RoutedEventArgs e)
        {
            Showing?.Invoke(this, new ContextMenuEventArgs(new List<ContextMenuGroup>()));
            base.OnOpened(e);
        }
    }
}

namespace Telerik.Windows.Controls.RichTextBoxUI.Menus
{
    public enum ContextMenuGroupType
    {
        EditingGroup,
    }

    public class ContextMenuGroup : List<RadMenuItem>
    {
        public ContextMenuGroupType Type { get; set; }
    }

    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenuEventArgs(List<ContextMenuGroup> contextMenuGroupCollection)
        {
            ContextMenuGroupCollection = contextMenuGroupCollection;
        }

        public List<ContextMenuGroup> ContextMenuGroupCollection { get; }
    }
}

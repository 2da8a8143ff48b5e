/*
 * A WebView2 composition control that falls back to a plain automation peer when the base returns
 * none, but only when the startup options enable automation.
 */
using System.Windows.Automation.Peers;
using INPUT.CommandLine;
using INPUT.Lib;
using Microsoft.Web.WebView2.Wpf;

namespace INPUT.Controls;

public class NorderioWebView2CompositionControl : WebView2CompositionControl
{
    protected override AutomationPeer? OnCreateAutomationPeer()
    {
        var peer = base.OnCreateAutomationPeer();

        return peer ?? 
            (Locator.GetRequiredService<StartupOptions>().EnableAutomation ? new FrameworkElementAutomationPeer(this) : null);
    }
}

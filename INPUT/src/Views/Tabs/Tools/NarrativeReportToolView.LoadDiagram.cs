/*
 * Clears a Telerik diagram and loads serialized data into it under the invariant culture, then
 * dissolves groups that hold only one item; hit testing is switched back on however the method
 * exits.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.Services;
using Telerik.Windows.Controls;

namespace INPUT.Views.Tabs.Tools;

/// <summary>
/// Interaction logic for NarrativeReportToolView.xaml
/// </summary>
internal partial class NarrativeReportToolView : UserControl,
    IRecipient<SaveReportMessage>,
    IRecipient<IsShowingDialogMessage>,
    IRecipient<NarrativeReportPushUndoMessage>
{
    private static void LoadDiagram(RadDiagram diagram, string? data)
    {
        try
        {
            diagram.Clear();
            if (string.IsNullOrEmpty(data))
                return;
            
            // Kept so the caller's culture comes back even if Load throws.
            var currentMainThreadCultureInfo = CultureInfo.CurrentCulture;
            try
            {
                // specify the culture in which the data is serialized
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                diagram.Load(data);
            }
            finally
            {
                CultureInfo.CurrentCulture = currentMainThreadCultureInfo;
            }
           
            
            // ToList snapshots the matching groups so Ungroup never changes the collection being
            // enumerated.
            diagram.Groups
                .Where(g => g.Items.Count == 1)
                .ToList()
                .ForEach(g => diagram.Ungroup(g));
        }
        finally
        {
            // Also runs on empty data or a failed load.
            diagram.IsHitTestVisible = true;
        }
    }
}

/*
 * Receives save and dialog-visibility messages and keeps the ribbon backstage open only while no
 * report is loaded and no dialog is showing.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace INPUT.Views.Tabs.Tools
{
    internal partial class NarrativeReportToolView : System.Windows.Controls.UserControl,
        IRecipient<SaveReportMessage>,
        IRecipient<IsShowingDialogMessage>,
        IRecipient<NarrativeReportPushUndoMessage>
    {
        private async void OnShowRibbonBackstageChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Yielding lets the current change notification finish before the backstage state is
            // set.
            await Task.Yield();

            // A false or non-bool value closes the backstage, as does a loaded report.
            RibbonUI.IsBackstageOpen = e.NewValue is bool visible && visible && ViewModel?.Report is null;
        }
        public async void Receive(SaveReportMessage message)
        {
            // The sender waits until this deferral is disposed, which happens after UpdateBytes
            // completes or immediately for another node.
            using var deferral = message.GetDeferral();

            if (message.ReportNode == Document)
            {
                await UpdateBytes().ConfigureAwait(false);
            }
        }
        public void Receive(IsShowingDialogMessage message)
        {
            Dispatcher?.Invoke(() =>
            {
                // Clamped at zero, so an unmatched hide from 0 gives 0, not -1.
                _DialogCount = Math.Max(0, _DialogCount + (message.IsShowing ? 1 : -1));

                if (RibbonUI is not null && RibbonUI.IsBackstageOpen && _DialogCount > 0)
                {
                    RibbonUI.IsBackstageOpen = false;
                }

                // Closing the last dialog reopens the backstage when no report is loaded.
                if (_DialogCount == 0 && ViewModel?.Report is null)
                {
                    RibbonUI.IsBackstageOpen = true;
                }
            });
        }
    }
}

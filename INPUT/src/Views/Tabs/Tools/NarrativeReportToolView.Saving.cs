/*
 * Intercepts the rich text editor's paste, save and new-document commands, and writes the editor's
 * document and diagram state back to their stored forms. A paste whose plain text starts with a
 * fixed heading goes to the diagram instead, with the shapes layer switched on only for that call.
 * Save runs the view model's template command. A new document also clears both diagrams, once the
 * view model allows it. UpdateBytes and SaveReport share the Saving semaphore and the
 * content-changed flag.
 */
using System.Globalization;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Base;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Media;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;
using INPUT.Messages;
using INPUT.Services;
using TextAlignment = System.Windows.TextAlignment;

namespace INPUT.Views.Tabs.Tools
{
    /// <summary>
    /// Interaction logic for NarrativeReportToolView.xaml
    /// </summary>
    internal partial class NarrativeReportToolView
        : UserControl, IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
    {
        /// <summary>
        /// Handles <see cref="RichTextBoxBase.CommandExecuting"/>: diagram pastes go to the drawing layer,
        /// save runs the <see cref="NarrativeReportToolViewModel"/> template command, and a new document
        /// also clears the diagrams once the model allows it.
        /// </summary>
        private async void editor_CommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            if (e.Command is PasteCommand)
            {
                var document = ClipboardEx.GetDocument();

                if (document != null)
                {
                    var doc = document.ToDocument();
                    var txt = new TxtFormatProvider().Export(doc);
                    // The pasted content is exported as plain text only to test for the diagram
                    // marker; an ordinal comparison keeps that test independent of the user's
                    // culture.
                    if (txt.StartsWith("Reviewer Activity Diagram", StringComparison.Ordinal))
                    {
                        ViewModel.ToggleShapesLayer(true);
                        diagram.Paste();
                        ViewModel.ToggleShapesLayer(false);
                        // Cancelling stops the editor from also inserting the pasted content as
                        // text.
                        e.Cancel = true;
                    }
                }
            }

            if (e.Command is SaveCommand)
            {
                ViewModel.SaveTemplateCommand.Execute(null);
                // Cancelling stops the editor's own save from running after the template save.
                e.Cancel = true;
            }

            if (e.Command is not NewDocumentCommand newDocumentCommand)
                return;

            // Cancel must be set before the first await, because the editor reads it when this
            // async void handler returns at that await.
            e.Cancel = true;
            if (!await ViewModel.CanRequestNewDocument())
                return;

            // The handler is detached so the re-executed command doesn't land here and cancel
            // itself; the finally block reattaches it even if clearing fails.
            editor.CommandExecuting -= editor_CommandExecuting;
            try
            {
                newDocumentCommand.Execute();
                diagram.Clear();
                drawingDiagram.Clear();
            }
            finally
            {
                editor.CommandExecuting += editor_CommandExecuting;
            }
        }

        public async Task UpdateBytes()
        {
            // The timer is stopped before waiting on the semaphore and is not restarted here.
            UpdateTimer.Stop();
            await Saving.WaitAsync().ConfigureAwait(true);
            try
            {
                // The docx bytes are rebuilt only when content changed; the flag is cleared first.
                if (_DocumentContentChanged)
                {
                    _DocumentContentChanged = false;
                    DocxDataProvider.UpdateBytes();
                }

                var culture = CultureInfo.CurrentCulture;
                try
                {
                    // Invariant culture makes the diagram's saved number formatting the same under
                    // any user locale; the caller's culture is restored afterwards.
                    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                    DiagramData = diagram.Save();
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
            finally
            {
                // Released in finally so a failed export doesn't leave later saves waiting.
                Saving.Release();
            }
        }

        public async Task SaveReport()
        {
            await UpdateBytes().ConfigureAwait(false);
        }
    }
}

/*
 * Part of the narrative report tool view that exposes the shape font, foreground and
 * group-validity dependency properties and keeps the ribbon's shape font combos and foreground
 * color picker in step with the view model through the OnXxxChanged handlers. The first
 * NarrativeReportToolViewModel data context creates the RadDocumentManager and the
 * UndoRedoManager, and the undo/redo command handlers route to that manager, reporting nothing to
 * undo until it exists. OnDiagramChanged marks the diagram unloaded and waits for Cts to be
 * cancelled before marking it loaded again. OnUnloaded detaches the editor, diagram, scroll and
 * expander handlers and unregisters the view from the messenger.
 */
#pragma warning disable CS0618 // Suppress RadRichTextBox Obsolete warnings
using System.Diagnostics.CodeAnalysis;
using INPUT.Behaviors;
using INPUT.Controls.TelerikExtensions;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop.Utilities;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.Views.Dialogs;
using INPUT.Views.Mapping;
using Microsoft.Extensions.Options;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.RichTextBoxUI;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Media;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.Utils;
using static Telerik.Windows.Documents.ExportStreamConstants;
using static INPUT.Services.RadDocumentManager;

#pragma warning restore CS0618

namespace INPUT.Views.Tabs.Tools
{
    /// <summary>
    /// Interaction logic for NarrativeReportToolView.xaml
    /// </summary>
    internal partial class NarrativeReportToolView : IRecipient<SaveReportMessage>,
        IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
    {
        /// <summary>
        /// The casts in these wrappers assume each property holds a value of the wrapper's type; a
        /// value of another type would throw on read.
        /// </summary>
        public double ShapeFontSize
        {
            get => (double)GetValue(ShapeFontSizeProperty);
            set => SetValue(ShapeFontSizeProperty, value);
        }

        public FontFamily ShapeFontFamily
        {
            get => (FontFamily)GetValue(ShapeFontFamilyProperty);
            set => SetValue(ShapeFontFamilyProperty, value);
        }

        public SolidColorBrush TextForeground
        {
            get => (SolidColorBrush)GetValue(TextForegroundProperty);
            set => SetValue(TextForegroundProperty, value);
        }

        public bool FontShapeSizeForGroupIsValid
        {
            get => (bool)GetValue(FontShapeSizeForGroupIsValidProperty);
            set => SetValue(FontShapeSizeForGroupIsValidProperty, value);
        }

        public bool FontShapeFamilyForGroupIsValid
        {
            get => (bool)GetValue(FontShapeFamilyForGroupIsValidProperty);
            set => SetValue(FontShapeFamilyForGroupIsValidProperty, value);
        }


        /// <summary>
        /// Each removal here must name the same event and handler method that was attached, or the
        /// removal silently does nothing and the source keeps the view alive.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DragDropManager.RemoveDragEnterHandler(this.editor, DragEnterHandler);
            // The null-conditional skips unregistering when no messenger is set.
            Messenger?.UnregisterAll(this);

            UpdateTimer.Tick -= UpdateBytes;

            Interaction.GetBehaviors(editor).RemoveWhere(b => b is DocumentPagePresenterPositionBehavior);

            editor.DocumentContentChanged -= DelaySave;
            ((Telerik.Windows.Controls.RichTextBoxUI.ContextMenu)editor.ContextMenu).Showing -= ContextMenu_Showing;
            editor.CommandExecuting -= editor_CommandExecuting;
            editor.PreviewEditorKeyDown -= Editor_OnPreviewEditorKeyDown;
            editor.PreviewMouseWheel -= Editor_PreviewMouseWheel;
            editorPanel.PreviewMouseLeftButtonDown -= UIElement_OnPreviewMouseLeftButtonDown;
            editorPanel.PreviewMouseMove -= UIElement_OnPreviewMouseMove;
            editor.DocumentContentChanged -= Editor_OnDocumentContentChanged;
            // A new delegate to the same method is enough to remove a routed handler, because
            // delegates compare equal by target and method.
            editor.RemoveHandler(System.Windows.Controls.Primitives.ScrollBar.ScrollEvent, new System.Windows.Controls.Primitives.ScrollEventHandler(VerticalScrollBar_Scroll));
            editor.RemoveHandler(System.Windows.Controls.ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(editor_ScrollChanged));
            diagram.UndoRedoService.ActionExecuted -= UndoRedoService_ActionExecuted;
            // LostMouseCapture and ItemsChanged on the main diagram each carry two handlers,
            // DelaySave and a Diagram_On handler, and each is removed separately.
            diagram.LostMouseCapture -= DelaySave;
            diagram.ItemsChanged -= DelaySave;
            diagram.KeyUp -= Diagram_KeyUp;
            diagram.LostMouseCapture -= Diagram_OnLostMouseCapture;
            diagram.GotMouseCapture -= Diagram_OnGotMouseCapture;
            diagram.SelectionChanged -= Diagram_OnSelectionChanged;
            diagram.ItemsChanged -= Diagram_OnItemsChanged;
            diagram.ItemsChanging -= Diagram_OnItemsChanging;
            diagram.RequestBringIntoView -= drawingDiagram_RequestBringIntoView;
            diagram.Drop -= Diagram_OnDrop;
            diagram.PreviewKeyDown -= diagram_PreviewKeyDown;
            diagramScrollViewer.ScrollChanged -= diagramScrollViewer_ScrollChanged;
            drawingDiagram.LostMouseCapture -= Diagram_OnLostMouseCapture;
            drawingDiagram.GotMouseCapture -= Diagram_OnGotMouseCapture;
            drawingDiagram.PreviewKeyDown -= diagram_PreviewKeyDown;
            drawingDiagram.ItemsChanging -= Diagram_OnItemsChanging;
            drawingDiagram.SelectionChanged -= Diagram_OnSelectionChanged;
            drawingDiagram.RequestBringIntoView -= drawingDiagram_RequestBringIntoView;
            drawingDiagram.ItemsChanged -= Diagram_OnItemsChanged;
            drawingDiagram.Drop -= Diagram_OnDrop;
            thumbnailsExpander.Expanded -= ThumbnailsExpander_Expanded;
        }

        /// <summary>
        /// UndoRedoManager is null until the first view model data context arrives, so undo stays
        /// disabled until then, as it does for sources that are not controls.
        /// </summary>
        private void CanExecuteUndoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Source is not Control || this.UndoRedoManager is null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = this.UndoRedoManager.CanUndo();
        }

        private void CanExecuteRedoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Source is not Control || this.UndoRedoManager is null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = this.UndoRedoManager.CanRedo();
        }

        /// <summary>
        /// Handles only the first NarrativeReportToolViewModel: it unsubscribes itself, so later
        /// data context changes do not replace the document manager or undo manager. Other values,
        /// including null, return early and leave the handler attached.
        /// </summary>
        private void NarrativeReportToolView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is not NarrativeReportToolViewModel vm)
            {
                return;
            }

            DataContextChanged -= NarrativeReportToolView_DataContextChanged;
            // The document manager is assigned before ProjectChanged and
            // InitializeDiagramToolBoxItems are called.
            vm.DocumentManager = new RadDocumentManager(this.editor, this.diagram, this.drawingDiagram);
            // The cast throws if the editor's foreground is not a SolidColorBrush.
            vm.Foreground = (SolidColorBrush)editor.Foreground;
            vm.ProjectChanged();
            vm.InitializeDiagramToolBoxItems();
            this.UndoRedoManager = new UndoRedoManager(editor, diagram);
        }

        private void ExecutedUndoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.UndoRedoManager?.Undo();
        }

        private void ExecutedRedoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.UndoRedoManager?.Redo();
        }

        /// <summary>
        /// The collection is synchronized with Document as its lock, so any thread changing
        /// AppendedPdfs must lock the same Document object for bound WPF views to stay consistent.
        /// Without a document or appended list, nothing happens.
        /// </summary>
        private void OnDocumentChanged()
        {
            if (Document?.AppendedPdfs is { } pdfs)
            {
                BindingOperations.EnableCollectionSynchronization(pdfs, Document);
            }
        }

        /// <summary>
        /// Uses the token of the Cts in place at the time of the call; if that source is never
        /// cancelled, the await never resumes and IsDiagramLoaded stays false.
        /// </summary>
        private async void OnDiagramChanged()
        {
            IsDiagramLoaded = false;
            _syncDiagram = true;

            // Task.Delay with an infinite timeout never completes on its own; the continuation
            // runs only once Cts is cancelled, which OnlyOnCanceled allows.
            await Task.Delay(Timeout.Infinite, Cts.Token)
                .ContinueWith(delegate
                {
                    // The continuation is already scheduled on the captured synchronization
                    // context, and Dispatcher.Invoke runs the body on the dispatcher thread.
                    Dispatcher.Invoke(delegate
                    {
                        // If the view has unloaded, the document has no diagram data or the
                        // dispatcher is shutting down, the diagram is left marked unloaded.
                        if (!IsLoaded || Document?.DiagramData is null || Dispatcher.HasShutdownStarted)
                        {
                            return;
                        }

                        IsDiagramLoaded = true;
                        // While the snackbar is suspended, the diagram still counts as loaded but
                        // the editor's dirty flag is left as it was.
                        if (IsSnackbarSuspended)
                        {
                            return;
                        }

                        Document.IsEditorDirty = false;
                    });
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        void Diagram_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key released over the main diagram turns snapping to items back on.
            diagram.IsSnapToItemsEnabled = true;
        }

        private void OnShapeFontSizeChanged()
        {
            if (ViewModel is not { } viewModel) return;
            // SingleOrDefault throws if two entries share a size; with no match the combo
            // selection is left unchanged.
            var fontSize = viewModel.FontSizes.SingleOrDefault(fs => fs.Size.Equals(ShapeFontSize));
            if (fontSize is null)
            {
                return;
            }

            var match = viewModel.FontSizes.SingleOrDefault(fs => fs.Size.Equals(fontSize.Size));
            shapeFontSizeCombo.SelectedItem = match;
            var foundIndex = viewModel.FontSizes.IndexOf(match);
            // An empty first item is the blank entry that OnFontShapeSizeForGroupIsValidChanged
            // inserts, and it shifts every size down by one. With sizes 8, 10 and 12 and
            // ShapeFontSize 12, the view model index is 2 and the combo index becomes 3.
            if (string.IsNullOrEmpty(((RadRibbonComboBoxItem)shapeFontSizeCombo.Items[0]).Content as string))
            {
                foundIndex++;
            }

            // Setting the index only when it differs avoids re-raising the combo's selection
            // change for a value it already shows.
            if (foundIndex != shapeFontSizeCombo.SelectedIndex)
            {
                shapeFontSizeCombo.SelectedIndex = foundIndex;
            }
        }

        private void OnShapeFontFamilyChanged()
        {
            if (ViewModel is not { } viewModel) return;
            // The match compares display names derived from the view model's ShapeFontFamily, not
            // from this view's ShapeFontFamily property. When no registered font matches, the
            // combo keeps its current selection.
            var fontFamily = viewModel.MyRegisteredFonts.SingleOrDefault(x =>
                x.DisplayName == new FontFamilyInfo(viewModel.ShapeFontFamily).DisplayName);

            if (fontFamily is not null)
            {
                fontFamilyComboForShapes.SelectedIndex =
                    viewModel.MyRegisteredFonts.IndexOf(fontFamily);
            }
        }

        private void OnTextForegroundChanged()
        {
            if (this.ViewModel is not { } viewModel) return;
            // Reads the view model's Foreground rather than the TextForeground property, and a
            // null brush leaves the picker unchanged.
            var color = viewModel.Foreground;

            if (color is not null)
            {
                UpdateColorPickerForeground(colorPickerForeground, color.Color);
            }
        }

        /// <summary>
        /// Reads validity from the view model rather than from this view's
        /// FontShapeSizeForGroupIsValid property.
        /// </summary>
        private void OnFontShapeSizeForGroupIsValidChanged()
        {
            if (this.ViewModel is not { } viewModel) return;
            var item = shapeFontSizeCombo.Items[0] as RadRibbonComboBoxItem;
            // When the size is valid, the blank placeholder is removed if present and the current
            // selection is kept.
            if (viewModel.FontShapeSizeForGroupIsValid)
            {
                if (item is not null && string.IsNullOrEmpty(item.Content as string))
                {
                    shapeFontSizeCombo.Items.RemoveAt(0);
                }

                return;
            }
            else if (item is not null && string.IsNullOrEmpty(item.Content as string) is false)
            {
                shapeFontSizeCombo.Items.Insert(0,
                    new RadRibbonComboBoxItem() { Content = string.Empty, Tag = string.Empty });
            }

            // The blank entry is selected so the combo shows no size, even when the first item was
            // not a RadRibbonComboBoxItem and nothing was inserted.
            shapeFontSizeCombo.SelectedIndex = 0;
        }
    }
}

using CommunityToolkit.Mvvm.Messaging;
using INPUT.Controls.TelerikExtensions;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Telerik.Windows.Controls.RichTextBoxUI;
using Telerik.Windows.Controls.RichTextBoxUI.Menus;
using Control = System.Windows.Controls.Control;
using ContextMenuEventArgs = Telerik.Windows.Controls.RichTextBoxUI.Menus.ContextMenuEventArgs;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;

namespace INPUT.Views.Tabs.Tools;

internal partial class NarrativeReportToolView : UserControl, IRecipient<SaveReportMessage>,
    IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
{
    /// <summary>
    ///     Enable Changes with CTRL + Y
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private bool DoRedo(KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Y:
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // Marking the event handled stops the editor or diagram from running its own
                    // redo on the same key press.
                    e.Handled = true;

                    UndoRedoManager.Redo();

                    return true;
                }

                break;
        }

        // Any key other than a handled Ctrl+Y clears the redo-executing flag, so the flag only
        // stays set while consecutive redo presses arrive.
        UndoRedoManager.IsRedoExecuting = false;

        return false;
    }

    #region Diagram Events

    private void diagram_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Redo is checked first; when it consumes Ctrl+Y the handler returns so the same key press
        // is never also treated as undo.
        if (DoRedo(e))
        {
            return;
        }

        switch (e.Key)
        {
            case Key.Z:
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // Handled here so the control's built-in undo does not run alongside the
                    // shared undo manager.
                    e.Handled = true;

                    UndoRedoManager.Undo();
                }

                break;
        }
    }

    // The event handler which reacts on the Editor's DocumentContentChanged event.
    private void Editor_OnDocumentContentChanged(object? sender, EventArgs e)
    {
        // The image event is raised before the dirty flags are set, and the content-changed
        // handling runs after both flags are true.
        ViewModel.FireImageEvent();

        ViewModel.DocumentContentChanged = true;

        _DocumentContentChanged = true;

        EditorContentChanged();
    }

    /// <summary>
    ///     Synchronize vertical scrollbar
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
    {
        SynchronizeScroll();
    }

    private void PageFormattingColorPicker_SelectedColorChanged(object? sender, EventArgs e)
    {
        if (sender is RadColorPicker { } picker)
        {
            PageFormattingColorPicker.SelectedColor = picker.SelectedColor;
        }
    }

    private void ContextMenu_Showing(object? sender, ContextMenuEventArgs e)
    {
        // SingleOrDefault throws if more than one editing group is present, and yields null when
        // there is none.
        var menuGroup = e.ContextMenuGroupCollection.SingleOrDefault(x => x.Type == ContextMenuGroupType.EditingGroup);
        if (menuGroup != null)
        {
            // The match is on the exact English header text, so a localized or differently worded
            // label is left unchanged.
            var readOnlyAndEnabled = menuGroup.SingleOrDefault(x => x.Header.ToString() == "Read-only and Enabled")!;

            if (readOnlyAndEnabled != null)
            {
                // Only the header text changes; the menu item keeps its original command and
                // behaviour.
                readOnlyAndEnabled.Header = "Enabled";
            }
        }
    }

    private void UpdateColorPickerForeground(RadColorPicker picker, Color color)
    {
        picker.SelectedColor = color;
    }

    /// <summary>
    ///     Update shape picker so the font color is consistent.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void colorPickerForeground_SelectedColorChanged(object sender, EventArgs e)
    {
        if (sender is RadColorPicker { } picker)
        {
            UpdateColorPickerForeground(colorPickerForegroundForShapes, picker.SelectedColor);
            // A new brush is built from each picked colour so the view model always receives the
            // current selection.
            ViewModel.Foreground = new SolidColorBrush(picker.SelectedColor);
        }
    }

    private void defaultShapeColorPickerForeground_SelectedColorChanged(object sender, EventArgs e)
    {
        if (sender is RadColorPicker { } picker)
        {
            UpdateColorPickerForeground(defaultShapeColorPickerForeground, picker.SelectedColor);
            ViewModel.DefaultShapeForeground = new SolidColorBrush(picker.SelectedColor);
        }
    }

    private void defaultShapeBoldButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is RadRibbonToggleButton { } rToggle)
        {
            bool bold;

            // A null, or indeterminate, toggle state counts as not bold, the same as unchecked.
            if (rToggle.IsChecked.HasValue)
            {
                var dBold = rToggle.IsChecked;

                bold = dBold == true;
            }
            else
            {
                bold = false;
            }

            ViewModel.DefaultShapeBold = bold;
        }
    }

    private void defaultShapeItalicsButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is RadRibbonToggleButton { } rToggle)
        {
            bool italics;

            // A null toggle state counts as no italics.
            if (rToggle.IsChecked.HasValue)
            {
                var dItalics = rToggle.IsChecked;

                italics = dItalics == true;
            }
            else
            {
                italics = false;
            }

            ViewModel.DefaultShapeItalics = italics;
        }
    }

    private void boldButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is RadRibbonToggleButton { } rToggle)
        {
            bool bold;

            if (rToggle.IsChecked.HasValue)
            {
                var dBold = rToggle.IsChecked;

                bold = dBold == true;
            }
            else
            {
                bold = false;
            }

            ViewModel.Bold = bold;
        }
    }

    private void italicsButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is RadRibbonToggleButton { } rToggle)
        {
            bool italics;

            if (rToggle.IsChecked.HasValue)
            {
                var dItalics = rToggle.IsChecked;

                italics = dItalics == true;
            }
            else
            {
                italics = false;
            }

            ViewModel.Italics = italics;
        }
    }

    private void TextToolButton_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.IsDrawing = true;

        ViewModel.ToggleShapesLayer(true);

        const string textToolString = "Text";
        // Both canvases get the cross cursor so the text tool looks the same over either layer.
        diagram.Cursor = drawingDiagram.Cursor = Cursors.Cross;

        _IsTextTool = true;

        // This assumes the first toolbox group contains an item headed "Text"; First throws if the
        // group list is empty or no such item exists.
        var toolGallery = ViewModel.DiagramToolboxItems.First()
            .Items.Where(y => y.Header == textToolString);

        _ActiveShape = (RadDiagramShape)toolGallery.First().Shape;
    }

    /// <summary>
    /// Only permit digits, editing and navigation keys, tab and enter in a font size box.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void fontSizeCombo_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        var key = e.Key;

        // Only digits plus editing and navigation keys pass, so signs and decimal points are
        // blocked, and a font size can only be a whole number.
        var isAllowed = (key >= Key.D0 && key <= Key.D9 ||
                         key >= Key.NumPad0 && key <= Key.NumPad9 ||
                         key == Key.Back || key == Key.Delete ||
                         key == Key.Left || key == Key.Right || key == Key.Home || key == Key.End ||
                         key == Key.Tab || key == Key.Enter);

        if (isAllowed)
        {
            return;
        }

        // Marking a preview event handled stops the key from reaching the combo's text box.
        e.Handled = true;
    }

    /// <summary>
    ///     A colour picker of the format tabs runs the view model command bound to its Tag with the picked colour.
    /// </summary>
    private void ColorPicker_RunTagCommand(object? sender, EventArgs e)
    {
        if (sender is RadColorPicker { Tag: ICommand command } picker)
        {
            command.Execute(picker.SelectedColor);
        }
    }

    /// <summary>
    ///     A thickness picker runs the view model command bound to its Tag with the picked width, as the invariant text the
    ///     command parses.
    /// </summary>
    private void ThicknessPicker_RunTagCommand(object? sender, INPUT.Utilities.EventArgs<double> e)
    {
        if (sender is INPUT.Controls.ThicknessPicker { Tag: ICommand command })
        {
            command.Execute(e.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    ///     A combo of the ribbon runs the view model command bound to its Tag with the picked value: sizes as the invariant
    ///     text the commands parse, fonts and cap names as they are.
    /// </summary>
    private void Selector_RunTagCommand(object sender, SelectionChangedEventArgs e)
    {
        if (sender is Selector { Tag: ICommand command, SelectedValue: { } value })
        {
            command.Execute(value is int size ? size.ToString(System.Globalization.CultureInfo.InvariantCulture) : value);
        }
    }

    #endregion Diagram Events
}

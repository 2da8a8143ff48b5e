/*
 * Interface over a Telerik rich text box that combines its editor and presenter-container
 * contracts with the document, its dispatcher, footer updates, focus, and content-changed and
 * Loaded events.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;

namespace INPUT.Controls.TelerikExtensions;

public interface IRadRichTextBox : IDocumentEditorPresenterContainer, IDocumentEditor
{
    RadDocument Document { get; set; }
    Dispatcher Dispatcher { get; }
    void UpdateFooter(Section section, HeaderFooterType footerType, Footer footer);

    event EventHandler DocumentContentChanged;

    event RoutedEventHandler Loaded;

    void Focus();
}

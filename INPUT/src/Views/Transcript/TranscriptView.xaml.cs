/*
 * Renders the current node's transcript as a flow document in which each word element becomes a
 * clickable hyperlink, and restyles those hyperlinks as the bound properties change. A change of
 * CurrentNode rebuilds the document and refills HyperlinkDictionary. The CurrentWord,
 * SearchResults and CurrentSelectedSearchResult callbacks find their hyperlinks through that map,
 * so they have no effect until a document has been built. Search results must be set before a
 * selected result can be highlighted, because selection looks only in SearchedResultsHyperlinks.
 * Clicking a word sends a seek message with that word's start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Norderio.Partner.Api.Client.Transcription.Model;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Transcripts;
using INPUT.ViewModels;

namespace INPUT.Views.Transcript;

public partial class TranscriptView
{
    /// <summary>
    /// The cast requires DataContext to be a TranscriptViewModel when this is read; any other type
    /// throws InvalidCastException.
    /// </summary>
    private TranscriptViewModel ViewModel => (TranscriptViewModel)DataContext;

    public static readonly DependencyProperty CurrentWordProperty = DependencyProperty.Register(
        nameof(CurrentWord), typeof(NorderioElement), typeof(TranscriptView), new PropertyMetadata(null, OnCurrentWordChanged));

    public static readonly DependencyProperty CurrentNodeProperty = DependencyProperty.Register(
        nameof(CurrentNode), typeof(BaseInputNode), typeof(TranscriptView), new PropertyMetadata(null, OnCurrentNodeChanged));

    public static readonly DependencyProperty SearchResultsProperty = DependencyProperty.Register(
        nameof(SearchResults), typeof(List<NorderioElement>), typeof(TranscriptView), new PropertyMetadata(null, OnSearchResultsChanged));

    public static readonly DependencyProperty CurrentSelectedSearchResultProperty = DependencyProperty.Register(
        nameof(CurrentSelectedSearchResult), typeof(NorderioElement), typeof(TranscriptView), new PropertyMetadata(null, OnCurrentSearchResultChanged));

    public TranscriptView()
    {
        InitializeComponent();
    }

    private NorderioTranscript Transcript { get; set; }

    /// <summary>
    /// Specifies the element within the transcript which should have hightlights and underlines for
    /// search and current word playback respectively.
    /// </summary>
    public NorderioElement CurrentWord
    {
        get => (NorderioElement)GetValue(CurrentWordProperty);
        set => SetValue(CurrentWordProperty, value);
    }

    /// <summary>
    /// The node which is being displayed to a user. The NorderioTranscript object found on the node will be rendered in the view.
    /// </summary>
    public BaseInputNode CurrentNode
    {
        get => (BaseInputNode)GetValue(CurrentNodeProperty);
        set => SetValue(CurrentNodeProperty, value);
    }

    /// <summary>
    /// An individual search result that should be highlighted green in the view. 
    /// </summary>
    public NorderioElement CurrentSelectedSearchResult
    {
        get => (NorderioElement)GetValue(CurrentSelectedSearchResultProperty);
        set => SetValue(CurrentSelectedSearchResultProperty, value);
    }

    /// <summary>
    /// Denotes the specific words in of a transcript which refer to search results. These should be highlighted yellow. 
    /// </summary>
    public List<NorderioElement> SearchResults
    {
        get => (List<NorderioElement>)GetValue(SearchResultsProperty);
        set => SetValue(SearchResultsProperty, value);
    }

    /// <summary>
    /// Maps each word element in the rendered document to its hyperlink. It is filled only while
    /// building the document, and every styling callback depends on it.
    /// </summary>
    private Dictionary<NorderioElement, Hyperlink> HyperlinkDictionary { get; } = new();
    /// <summary>
    /// Holds the subset of HyperlinkDictionary that currently carries search highlighting;
    /// OnCurrentSearchResultChanged only looks up selections here.
    /// </summary>
    private Dictionary<NorderioElement, Hyperlink> SearchedResultsHyperlinks { get; } = new();

    private static void OnSearchResultsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TranscriptView view) return;

        // reset hyperlink backgrounds to their default states.
        foreach (var link in view.SearchedResultsHyperlinks.Values)
            RemoveSearchHighlightsFromHyperlink(link);

        if (e.NewValue is not List<NorderioElement> results)
            return;

        if (results.Count <= 0)
            return;

        view.SearchedResultsHyperlinks.Clear();

        // add selected search highlight to the current search result passed in through the select view.
        foreach (var result in results)
        {
            // Results that have no hyperlink, such as non-word elements or elements from another
            // transcript, are skipped without error.
            if (view.HyperlinkDictionary.TryGetValue(result, out var hyperLink))
            {
                // Dictionary.Add throws ArgumentException if the results list contains the same
                // element twice.
                view.SearchedResultsHyperlinks.Add(result, hyperLink);
                AddSearchHighlightingToHyperlink(hyperLink);
            }
        }
    }

    private static void OnCurrentSearchResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TranscriptView view)
            return;

        // A null new value changes nothing, so the previously selected result keeps its selection
        // highlight.
        if (e.NewValue is NorderioElement newResult)
        {
            if (view.SearchedResultsHyperlinks.TryGetValue(newResult, out var newHyperLink))
            {
                // The previous selection goes back to the ordinary search brush before the new one
                // gets the selection brush, so only one result is marked as selected at a time.
                if (e.OldValue is NorderioElement oldResult)
                {
                    if (view.SearchedResultsHyperlinks.TryGetValue(oldResult, out var oldHyperLink))
                        AddSearchHighlightingToHyperlink(oldHyperLink);
                }

                AddSelectedSearchHighlightToHyperlink(newHyperLink);
            }
        }
    }

    private static void AddSelectedSearchHighlightToHyperlink(Hyperlink hyperlink)
    {
        // A resource reference rather than a fixed brush lets the highlight follow theme changes.
        hyperlink.SetResourceReference(TextElement.BackgroundProperty, ThemeResourceHighlightsKeys.SearchSelection);
    }

    private static void RemoveSearchHighlightsFromHyperlink(Hyperlink hyperlink)
    {
        // Assigning a local brush replaces any resource reference set by the two add methods.
        hyperlink.Background = System.Windows.Media.Brushes.Transparent;
    }

    private static void AddSearchHighlightingToHyperlink(Hyperlink hyperlink)
    {
        hyperlink.SetResourceReference(TextElement.BackgroundProperty, ThemeResourceHighlightsKeys.Search);
    }

    private static void OnCurrentNodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TranscriptView view) return;

        // Old entries are dropped before rebuilding so that lookups cannot return hyperlinks from
        // the previous document.
        view.HyperlinkDictionary.Clear();
        // The transcript is read from the view model's CurrentNode, not from e.NewValue. A null
        // node or transcript gives a null document, which empties the viewer.
        view.Transcript = view.ViewModel.CurrentNode?.Transcript;
        view.DocumentViewer.Document = CreateFlowDocument(view);
    }

    private static FlowDocument? CreateFlowDocument(TranscriptView view)
    {
        if (view.Transcript is null)
            return null;

        var flowDocument = new FlowDocument();

        var transcript = view.Transcript;

        foreach (var monologue in transcript.NorderioMonologues)
        {
            var paragraph = new Paragraph();

            foreach (var element in monologue.Elements)
            {
                NorderioElement.TypeEnum? type = element.Type;

                // Only Word elements become hyperlinks and map entries; every other element type
                // is added as a plain Run with its text.
                if (type == NorderioElement.TypeEnum.Word)
                {
                    Hyperlink wordHyperlink = new(new Run(element.Value))
                    {
                        Tag = element
                    };

                    // The handler is static and finds its element through Tag, so no reference to
                    // the view is captured.
                    wordHyperlink.Click += LinkOnClick;

                    paragraph.Inlines.Add(wordHyperlink);

                    // A transcript that contains the same element twice makes Add throw, which
                    // aborts the rebuild.
                    view.HyperlinkDictionary.Add(element, wordHyperlink);
                    // Clearing the default hyperlink underline leaves the underline to mark only
                    // the current playback word.
                    wordHyperlink.TextDecorations = null;
                    continue;
                }

                paragraph.Inlines.Add(new Run(element.Value));
            }

            flowDocument.Blocks.Add(paragraph);
        }

        return flowDocument;
    }


    private static void OnCurrentWordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TranscriptView view) return;

        // Remove the underline decorations from the previous word.
        if (e.OldValue is NorderioElement oldElement)
        {
            // Only the previous word is restored, so at most one word stays underlined, as long as
            // each change goes through this callback.
            if (view.HyperlinkDictionary.TryGetValue(oldElement, out var oldHyperLink))
                RemoveUnderlineDecorationsFromHyperlink(oldHyperLink);
        }

        if (e.NewValue is not NorderioElement newElement)
            return;

        // Don't behave any differently if there's no matching hyperLink.
        if (!view.HyperlinkDictionary.TryGetValue(newElement, out var hyperLink))
            return;

        AddUnderlineDecorationsToHyperlink(hyperLink);
    }

    private static void RemoveUnderlineDecorationsFromHyperlink(Hyperlink link)
    {
        link.TextDecorations = null;
        // Foreground goes back to the theme's primary brush through a resource reference, matching
        // the colour change made when underlining.
        link.SetResourceReference(TextElement.ForegroundProperty, "PrimaryForeground");
    }

    private static void AddUnderlineDecorationsToHyperlink(Hyperlink hyperlink)
    {
        hyperlink.TextDecorations = TextDecorations.Underline;
        hyperlink.SetResourceReference(TextElement.ForegroundProperty, "SecondaryBrush");
    }

    private static void LinkOnClick(object sender, RoutedEventArgs e)
    {
        // Ignores senders that are not hyperlinks built with a NorderioElement tag.
        if (sender is not Hyperlink { Tag: NorderioElement element })
            return;

        SendSeekToMessage(element);
        // Marking the event handled stops it from routing on to parent elements.
        e.Handled = true;
    }

    private static void SendSeekToMessage(NorderioElement element)
    {
        // TStart is taken as seconds; for example, a TStart of 12.5 gives a seek position of
        // 00:00:12.5.
        var message = new SeekToPositionMessage(TimeSpan.FromSeconds(element.TStart));
        // Resolves the messenger from the Locator on each click, and the message is delivered to
        // whatever recipients are registered for SeekToPositionMessage.
        Locator.GetRequiredService<IMessenger>().Send(message);
    }
}

/*
 * Keeps the rich text document and a string Text property in step, showing each prefixed token
 * from the enclosing TokenizedSuggestionTextBox as an inline element with localized text. Text set
 * from outside rebuilds the first paragraph as plain text and then tokenizes it. Edits in the box
 * flatten the blocks back into a string, writing each token element as Prefix plus its token, and
 * then tokenize again. A shared flag stops these two paths from re-entering each other. Tokenizing
 * only starts once OnApplyTemplate has found the parent, which supplies Prefix, Tokens,
 * ItemsSource and AcceptsReturn.
 */
using CommunityToolkit.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using INPUT.Lib;
using INPUT.Properties;

namespace INPUT.Controls;

public class TokenizedRichTextBox : RichTextBox
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(TokenizedRichTextBox),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (o, e) => ((TokenizedRichTextBox)o).OnTextPropertyChanged((string)e.NewValue)));

    /// <summary>
    /// Set to 1 while either sync path runs; nonzero makes the other path return at once.
    /// </summary>
    private int _HandlingTextChanged;

    /// <summary>
    /// Gets or sets the textual contents of the <see cref="RichTextBox"/>.
    /// </summary>
    public new string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public TokenizedRichTextBox()
    {
        // Zero paragraph margin, so lines joined by newlines are not spaced apart like separate
        // paragraphs.
        Document.Resources.Add(typeof(Paragraph), new Style(typeof(Paragraph))
        {
            Setters = { new Setter(Block.MarginProperty, new Thickness()) },
        });
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        var parent = Telerik.Windows.Controls.ParentOfTypeExtensions.ParentOfType<TokenizedSuggestionTextBox>(this);
        if (parent is null)
            throw new InvalidOperationException($"{typeof(TokenizedRichTextBox)} can only be used within a {typeof(TokenizedSuggestionTextBox)}.");
        Parent = parent;
        Parent.RichTextBox = this;
        // Tokenizes any text set before the template was applied, since Tokenize returns early
        // while Parent is null.
        Tokenize();
        Parent.RichTextBox.AcceptsReturn = Parent.AcceptsReturn;
    }

    private TokenizedSuggestionTextBox Parent { get; set; } = null!;

    private void OnTextPropertyChanged(string text)
    {
        if (Interlocked.CompareExchange(ref _HandlingTextChanged, 1, 0) != 0)
            return;
        try
        {
            using var _ = DeclareChangeBlock();
            // Keeps only the first paragraph and replaces its content with the whole string as one
            // run, newlines included.
            if (Document.Blocks.FirstBlock is not Paragraph paragraph)
                throw new InvalidOperationException();
            while (paragraph.NextBlock is not null)
                Document.Blocks.Remove(paragraph.NextBlock);

            paragraph.Inlines.Clear();
            paragraph.Inlines.Add(text);
            Tokenize();
        }
        finally
        {
            Interlocked.Exchange(ref _HandlingTextChanged, 0);
        }
    }

    /// <inheritdoc />
    protected override async void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            if (Parent?.ItemsSource?.Cast<object>().Any() == true)
            {
                // While suggestions are listed, Enter does not insert a line break; Task.Yield
                // lets the key finish processing before AcceptsReturn is restored.
                AcceptsReturn = false;
                await Task.Yield();
                // Restores the value set in OnApplyTemplate.
                AcceptsReturn = Parent.AcceptsReturn;
            }
        }
        base.OnPreviewKeyDown(e);
    }

    /// <inheritdoc />
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        if (Interlocked.CompareExchange(ref _HandlingTextChanged, 1, 0) != 0)
            return;
        try
        {
            base.OnTextChanged(e);
            // Blocks are joined with newlines; non-paragraph blocks contribute empty strings.
            var text = string.Join(Environment.NewLine, Document.Blocks.Select(Concat));
            // SetCurrentValue updates the value without replacing a binding; the flag keeps
            // OnTextPropertyChanged from rebuilding the document.
            SetCurrentValue(TextProperty, text);
            Tokenize();
        }
        finally
        {
            Interlocked.Exchange(ref _HandlingTextChanged, 0);
        }
    }

    private void Tokenize()
    {
        if (Parent is null)
            return;

        using var _ = DeclareChangeBlock();

        for (var block = Document.Blocks.FirstBlock; block is not null; block = block.NextBlock)
        {
            block.Padding = new Thickness(0, 2.5, 0, 0);
            if (block is Paragraph paragraph)
                Tokenize(paragraph);
        }
    }

    private void Tokenize(Paragraph paragraph)
    {
        if (Parent is null || !Parent.Tokens.Any())
            return;

        for (Inline inline = paragraph.Inlines.FirstInline; inline is not null; inline = inline.NextInline)
        {
            if (inline is not Run run)
                continue;
            var text = run.Text;
            // Tokens are escaped and matched case-insensitively; only the first match in a run is
            // handled per pass. Example: Prefix "$", Tokens {"Date"}, run "on $date now" matches
            // at index 3 with length 5, group 1 "date".
            var pattern = $"{Parent.Prefix}({string.Join("|", Parent.Tokens.Select(Regex.Escape))})";
            var match = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
            if (!match.Success)
                continue;

            // Looks up the token with its listed casing, so "date" becomes "Date".
            var token = Parent.Tokens.First(x => string.Equals(x, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
            var xaml = $"<TextBlock xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">"
                + $"<TextBlock.Text><![CDATA[{Localize(token)}]]></TextBlock.Text>"
                + $"<TextBlock.ToolTip>"
                + $"<TextBlock><TextBlock.Text><![CDATA[{token}]]></TextBlock.Text></TextBlock>"
                + $"</TextBlock.ToolTip>"
                + $"</TextBlock>";
            var child = (TextBlock)XamlReader.Parse(xaml);
            child.Tag = token;

            // True when the caret sits right after the matched text, so the caret can be moved
            // past the new element.
            var isAtEndOfRun = run.ContentStart.GetPositionAtOffset(match.Index + match.Length)?.GetOffsetToPosition(CaretPosition) is 0;
            var textPointer = run.ContentStart.GetPositionAtOffset(match.Index);
            textPointer?.DeleteTextInRun(match.Length);
            var container = new InlineUIContainer(child, textPointer);
            // The container becomes the loop position, so the next inline after it is checked for
            // further matches.
            inline = container;
            if (isAtEndOfRun)
                CaretPosition = container.ContentEnd.GetInsertionPosition(LogicalDirection.Forward);
        }
    }

    private static string Localize(string key)
    {
        if (WpfMvvmExtensions.IsInDesignMode)
            return key;
        // Parses "INPUT" + key + "_" as a LocalizationKey. If parsing fails, the text is empty.
        if (Enum.TryParse("INPUT" + key + "_", out LocalizationKey token))
            return Locator.GetRequiredService<ILocalizer>()[token];
        return "";
    }

    private string Concat(Block block) => block is not Paragraph paragraph
            ? string.Empty
            : string.Join(string.Empty, Enumerate(paragraph));

    private IEnumerable<string> Enumerate(Paragraph paragraph)
        => paragraph.Inlines.Select(inline =>
            inline is InlineUIContainer { Child: TextBlock textBlock }
                ? $"{Parent?.Prefix}{textBlock.Tag}"
                : inline is Run run
                    ? run.Text
                    : inline is LineBreak
                        ? Environment.NewLine
                        : string.Empty);
}

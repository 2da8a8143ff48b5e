/*
 * A Telerik auto-suggest box that hands its editing to an attached TokenizedRichTextBox and offers
 * completions for tokens written as a prefix character followed by a word, such as %Name%. On user
 * typing, it looks back from the rich text caret for the prefix plus word characters and fills
 * ItemsSource with the matching Tokens. Submitting a suggestion replaces that typed fragment with
 * the whole token wrapped in prefix characters. Focus is passed to the rich text box, and pastes
 * keep only plain text.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.AutoSuggestBox;

namespace INPUT.Controls;

public class TokenizedSuggestionTextBox : RadAutoSuggestBox
{
    /// <summary>
    /// Until this is assigned, focus, suggestion, submit and insert handling all return early or do
    /// nothing.
    /// </summary>
    internal TokenizedRichTextBox? RichTextBox { get; set; }
    
    public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register(
        nameof(Prefix), typeof(char), typeof(TokenizedSuggestionTextBox), new PropertyMetadata('%'));
    
    public char Prefix
    {
        get => (char)GetValue(PrefixProperty);
        set => SetValue(PrefixProperty, value);
    }
    
    
    public static readonly DependencyProperty TokensProperty = DependencyProperty.Register(
        nameof(Tokens), typeof(IEnumerable<string>), typeof(TokenizedSuggestionTextBox), new PropertyMetadata(Enumerable.Empty<string>()));
    
    public IEnumerable<string> Tokens
    {
        get => (IEnumerable<string>)GetValue(TokensProperty);
        set => SetValue(TokensProperty, value);
    }
    
    
    public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register(
        nameof(AcceptsReturn), typeof(bool), typeof(TokenizedSuggestionTextBox), new PropertyMetadata(true));
    
    public bool AcceptsReturn
    {
        get => (bool)GetValue(AcceptsReturnProperty);
        set => SetValue(AcceptsReturnProperty, value);
    }
    
    public TokenizedSuggestionTextBox()
    {
        DefaultStyleKey = typeof(TokenizedSuggestionTextBox);
        
        DataObject.AddPastingHandler(this, OnPaste);
    }

    private void OnPaste(object sender, DataObjectPastingEventArgs e)
    {
        // Non-text clipboard data cancels the paste. Text data is forced to plain text, so
        // formatting is dropped.
        if (e.SourceDataObject.GetDataPresent(DataFormats.Text))
        {
            e.FormatToApply = DataFormats.Text;
        }
        else
        {
            e.CancelCommand();
        }
    }
    
    protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        // When focus lands on this control itself, it is handed to the rich text box so keystrokes
        // go there. Marking the event handled keeps the base box from taking focus.
        if (Equals(this, e.NewFocus) && RichTextBox is not null)
        {
            e.Handled = true;
            RichTextBox.Focus();
        }
    }

    protected override void OnTextChanged(TextChangeReason reason)
    {
        base.OnTextChanged(reason);

        // Suggestions are cleared on every change, so each early return below leaves the list
        // empty.
        ItemsSource = Enumerable.Empty<string>();

        if (RichTextBox is null) 
        {
            return;
        }

        if (reason != TextChangeReason.UserInput)
        {
            return;
        }

        string textBeforeCaret = RichTextBox.CaretPosition.GetTextInRun(LogicalDirection.Backward);
        // With prefix '%' and text "Hi %Na" before the caret, the match is "%Na" and group 1 is
        // "Na".
        var match = Regex.Match(textBeforeCaret, $@"{Prefix}(\w*)$");
        
        // A word that already equals a token exactly shows no suggestions. This check is
        // case-sensitive, while the filter below ignores case.
        if (!match.Success
            || Tokens.Contains(match.Groups[1].Value))
        {
            return;
        }

        string prefix = match.Groups[1].Value;

        #pragma warning disable CA1865
        // A bare prefix with no word after it, such as "%", lists every token.
        ItemsSource = string.IsNullOrEmpty(prefix) 
            ? Tokens 
            : Tokens.Where(x => x.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
    }

    protected override void OnQuerySubmitted(string query, object suggestion)
    {
        base.OnQuerySubmitted(query, suggestion);

        string? value = suggestion?.ToString();
        var control = RichTextBox;

        if (control is null || string.IsNullOrEmpty(value))
        {
            return;
        }

        TextPointer caretPosition = control.CaretPosition;

        var textBeforeCaret = caretPosition.GetTextInRun(LogicalDirection.Backward);
        var match = Regex.Match(textBeforeCaret, $@"{Prefix}(\w*)$");
        
        if (!match.Success)
        {
            return;
        }

        using (control.DeclareChangeBlock())
        {
            // Removes the matched fragment, for example three characters for "%Na". The change
            // block groups this deletion and the insertion below into one change.
            caretPosition.DeleteTextInRun(-match.Length);

            // Replacing text like %Neme, would otherwise result in %Name%Nam
            string replaceValue = value.TrimEnd(Prefix);

            // For example, the suggestion "Name" is inserted as "%Name%".
            var text = $"{Prefix}{replaceValue}{Prefix}";
            caretPosition.InsertTextInRun(text);

            // Move the caret to just after the inserted token
            control.CaretPosition = caretPosition.GetPositionAtOffset(text.Length);
        }
    }

    public void InsertText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        
        // Any selected text is replaced by value, and the edits are grouped in one change block.
        using var inputBlock = RichTextBox?.DeclareChangeBlock();

        var pointer = RichTextBox?.CaretPosition;

        if (pointer is null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(RichTextBox!.Selection.Text))
        {
            RichTextBox.Selection.Text = string.Empty;
        }
        
        var direction = pointer.LogicalDirection;
        
        pointer.InsertTextInRun(value);
        
        // A pointer with backward direction stays before text inserted at it, so the caret is
        // moved past the inserted value.
        if (direction == LogicalDirection.Backward)
        {
            var caretPosition = pointer.GetPositionAtOffset(value.Length);

            if (caretPosition is not null)
            {
                RichTextBox.CaretPosition = caretPosition;
            }
        }
    }
}

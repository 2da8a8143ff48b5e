/*
 * Rebuilds a TextBlock's inlines from Text, turning each occurrence of Prefix followed by one of
 * Tokens into a hyperlink. The hyperlink runs the enclosing Window's DataContext.TokenCommand with
 * the token as its parameter. Attaching, and any change to Text, Prefix or Tokens, calls
 * UpdateInlines. UpdateInlines clears the old inlines, walks the regex matches in order, and adds
 * plain text between them. Link captions come from a localization enum looked up by token name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using INPUT.Lib;
using INPUT.Properties;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

/// <summary>
/// Tokens are delineated by a prefix. Optional localization available.
/// </summary>
public class TokenizeBehavior : Behavior<TextBlock>
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(TokenizeBehavior), new((o, e) => ((TokenizeBehavior)o).UpdateInlines()));
    public static readonly DependencyProperty PrefixProperty =
        DependencyProperty.Register(nameof(Prefix), typeof(char), typeof(TokenizeBehavior), new((o, e) => ((TokenizeBehavior)o).UpdateInlines()));
    public static readonly DependencyProperty TokensProperty =
        DependencyProperty.Register(nameof(Tokens), typeof(IEnumerable<string>), typeof(TokenizeBehavior), new((o, e) => ((TokenizeBehavior)o).UpdateInlines()));

    /// <summary>
    /// Resolved once, when the type is first used, and shared by every instance.
    /// </summary>
    private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();


    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public char Prefix
    {
        get => (char)GetValue(PrefixProperty);
        set => SetValue(PrefixProperty, value);
    }

    public IEnumerable<string> Tokens
    {
        get => (IEnumerable<string>)GetValue(TokensProperty);
        set => SetValue(TokensProperty, value);
    }


    protected override void OnAttached()
    {
        base.OnAttached();
        UpdateInlines();
    }

    private void UpdateInlines()
    {
        // Before attaching, AssociatedObject is null, so property values set early do nothing
        // until OnAttached builds the inlines.
        if (AssociatedObject is { Inlines: { } inlines } textblock)
        {
            inlines.Clear();
        }
        else
        {
            return;
        }
        if (Text is null)
        {
            return;
        }
        // With no tokens, the whole text becomes one plain run.
        if (Tokens is null || !Tokens.Any())
        {
            inlines.Add(Text);
            return;
        }

        TextBlock? block = null;
        int pos = 0;
        // The pattern is the prefix followed by an alternation of the escaped tokens, matched
        // ignoring case. For example, Prefix '@' with tokens Name and Id gives "@(Name|Id)", which
        // also matches "@name".
        foreach (Match match in Regex.Matches(Text, $"{Prefix}({string.Join('|', Tokens.Select(Regex.Escape))})", RegexOptions.IgnoreCase))
        {
            if (pos < match.Index)
            {
                inlines.Add(Text[pos..match.Index]);
            }
            // The token is looked up again in Tokens so the parameter and caption use its declared
            // casing. SecurityElement.Escape keeps quotes and angle brackets from breaking the
            // parsed markup. Doubled braces emit literal binding braces.
            block = (TextBlock)XamlReader.Parse(
                @$"<TextBlock xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                              xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                      <Hyperlink Command=""{{Binding Path=DataContext.TokenCommand,RelativeSource={{RelativeSource AncestorType=Window}}}}""
                                    CommandParameter=""{SecurityElement.Escape(Tokens.First(x => string.Equals(x, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase)))}"">
                           <Run Text=""{SecurityElement.Escape(Localize(Tokens.First(x => string.Equals(x, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase))))}"" />
                      </Hyperlink>
                  </TextBlock>");
            inlines.Add(block);
            // For example, in "Hi @name!" the match at index 3 with length 5 moves pos to 8, so
            // "!" is added after the loop.
            pos = match.Index + match.Length;
        }
        if (pos < Text.Length)
        {
            inlines.Add(Text[pos..]);
        }
    }

    /// <summary>
    /// Look up the specified key in the various <see cref="ILocalizer"/> atrtibute sets.
    /// </summary>
    private static string Localize(string key)
    {
        // For example, key "Name" is parsed as "TokenNameContent". The parse is case-sensitive,
        // and an unknown key or None yields an empty caption.
        if (Enum.TryParse($"Token{key}Content", out LocalizationKey k) && k != LocalizationKey.None)
        {
            return Localizer.GetString(k);
        }
        return "";
    }
}

using System.Windows;

namespace INPUT.Views.Transcript;

/// <summary>
/// Resource keys of the theme brushes that highlight transcript search hits.
/// </summary>
public static class ThemeResourceHighlightsKeys
{
    /// <summary>Background of every search hit.</summary>
    public static ComponentResourceKey Search { get; } = new(typeof(ThemeResourceHighlightsKeys), nameof(Search));

    /// <summary>Background of the search hit currently selected.</summary>
    public static ComponentResourceKey SearchSelection { get; } = new(typeof(ThemeResourceHighlightsKeys), nameof(SearchSelection));
}

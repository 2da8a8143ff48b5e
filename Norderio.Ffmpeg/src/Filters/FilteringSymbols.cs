namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Separators of the filter description syntax.
/// </summary>
internal static class FilteringSymbols
{
	/// <summary>
	/// Separates the options of one filter ("key=value:key=value").
	/// </summary>
	public const string DELIM_FILTER_ELEM = ":";
}

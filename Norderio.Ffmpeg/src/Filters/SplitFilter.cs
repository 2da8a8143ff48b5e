/*
 * Builds a split filter whose only argument is Count. The static Video and Audio properties each
 * return a new private subclass that fixes the accepted media type and filter name. Callers then
 * set Count with an init accessor or a with-expression.
 */
namespace Norderio.Ffmpeg.Filters;

public abstract record SplitFilter : FilterSpecBase
{
    public static SplitFilter Video => new VideoSplitFilter();

    public static SplitFilter Audio => new AudioSplitFilter();

    private readonly int count;

    public int Count 
    {
        get => count;
        init => count = value;
    }

    protected override IEnumerable<string> Arguments()
    {
        // The invariant culture keeps the count free of locale-specific digits or separators, and
        // an unset Count yields 0.
        yield return Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    private record VideoSplitFilter : SplitFilter
    {
        public override MediaTypes Inputs => inputs;

        public override string Filter => filterName;

        private readonly MediaTypes inputs = MediaTypes.Video;
        private readonly string filterName = dw.apz(5955);
    }

    private record AudioSplitFilter : SplitFilter
    {
        public override MediaTypes Inputs => inputs;

        public override string Filter => filterName;

        private readonly MediaTypes inputs = MediaTypes.Audio;
        private readonly string filterName = dw.apz(5798);
    }
}

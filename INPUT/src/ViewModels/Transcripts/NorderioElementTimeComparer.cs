using Norderio.Partner.Api.Client.Transcription.Model;

namespace INPUT.ViewModels.Transcripts;

/// <summary>
/// Orders transcript elements by their start time, so a word list can be searched for a playback position.
/// </summary>
public sealed class NorderioElementTimeComparer : IComparer<NorderioElement>
{
    public static NorderioElementTimeComparer Instance { get; } = new();

    public int Compare(NorderioElement? x, NorderioElement? y)
    {
        if (ReferenceEquals(x, y)) return 0;
        if (x is null) return -1;
        if (y is null) return 1;
        return x.TStart.CompareTo(y.TStart);
    }
}

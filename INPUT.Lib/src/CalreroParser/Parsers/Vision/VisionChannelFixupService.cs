namespace INPUT.Lib.CalreroParser.Parsers.Vision;

/// <summary>
/// Several channels of one recording can carry the same name (the DVR name); each of them then
/// gets its position among them appended, so the channels can be told apart.
/// </summary>
public class VisionChannelFixupService : IVisionChannelFixupService
{
    public void FixupChannelNames(IReadOnlyList<CalreroParsedSegment> segments)
    {
        foreach (var group in segments.Where(s => !string.IsNullOrEmpty(s.ChannelName)).GroupBy(s => s.ChannelName).Where(g => g.Count() > 1))
        {
            int number = 1;
            foreach (var segment in group)
            {
                segment.ChannelName = $"{segment.ChannelName} {number++}";
            }
        }
    }
}

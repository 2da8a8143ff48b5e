namespace INPUT.Lib.CalreroParser.Parsers.Vision;

/// <summary>
/// The channel-name fixup DI registers for Vision recordings. Which names it changes is not part of
/// the source (nothing calls it, and the Vision parser claims no file), so it refuses to guess.
/// </summary>
public class VisionChannelFixupService : IVisionChannelFixupService
{
    public void FixupChannelNames(IReadOnlyList<CalreroParsedSegment> segments)
        => throw new NotSupportedException("The Vision channel-name rule is not part of the source.");
}

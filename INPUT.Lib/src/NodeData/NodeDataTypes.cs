namespace INPUT.Lib.NodeData;

/// <summary>
/// Should be considered ORs so most types could be ('Video' OR 'Audio')
/// </summary>
[Flags]
public enum NodeDataTypes
{
    /// <summary>
    /// SameAsSource is 0, so a HasFlag check against it is always true; compare for equality
    /// instead.
    /// </summary>
    SameAsSource = 0b0000_0000,
    None = SameAsSource,
    Video = 0b0000_0001,
    Audio = 0b0000_0010,
    Image = 0b0000_0100,
    Subtitle = 0b0000_1000,
    Data = 0b0001_0000,
    Text = 0b0010_0000,
    ImageOrMediaFile = 0b0100_0000,
    ReportData = 0b1000_0000,
    MarkerImage = 0b1_0000_0000,
    /// <summary>
    /// Both is Video | Audio, which is 3.
    /// </summary>
    Both = Video | Audio
}

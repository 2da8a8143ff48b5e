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
    Video = 0b0000_0001,
    Audio = 0b0000_0010,
    Image = 0b0000_0100,
    Subtitle = 0b0000_1000,
    Data = 0b0001_0000,
    /// <summary>
    /// Both is Video | Audio, which is 3.
    /// </summary>
    Both = Video | Audio
}

/*
 * One index entry: capture time, media byte range, channel.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Vicon;

internal readonly record struct ViconFrame(DateTime Timestamp, long Offset, long Length, string? ChannelName, uint ChannelNumber);

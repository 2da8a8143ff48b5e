/*
 * Holds one index entry: a video byte offset, start time and duration.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Ocularis;

public record struct OcularisChunk(long Offset, DateTime Timestamp, TimeSpan Duration);

using System;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.CalreroParser.Parsers.Baab;

/// <summary>
/// Information about a single chunk of media data.
/// </summary>
public record struct BaabChunk(
    TimeSpan Duration,
    long Length,
    long Offset,
    DateTime Timestamp
);

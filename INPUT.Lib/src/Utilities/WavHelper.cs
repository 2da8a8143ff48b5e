/*
 * Treats a file as WAV when it exists and has "RIFF" at offset 0 and "WAVE" at offset 8.
 */
using System.IO;
using INPUT.Lib.CalreroParser.Parsers;

namespace INPUT.Lib.Utilities;

public static class WavHelper
{
    public static bool IsWaveFile(string fileName)
    {
        if (!File.Exists(fileName))
            return false;

        using var stream = File.OpenRead(fileName);
        var otherSignalBytes = "RIFF"u8;
        var waveSignalBytes = "WAVE"u8;
        // The && skips the second read when the first pattern fails.
        return CustomParserHelpers.MatchesPattern(stream, otherSignalBytes, 0) && CustomParserHelpers.MatchesPattern(stream, waveSignalBytes, 8);
    }
}

/*
 * Describes one signature of a format: its position, the byte-sequence text, the expected
 * extension, a date and a name. The byte text is turned into bytes once and then reused.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using INPUT.Lib.Ffmpeg.Ffme;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

public class FormatIdentifier
{
    private ReadOnlyMemory<byte>? byteSequenceCache;

    public string? IdentifierPosition { get; set; }

    public string? ByteSequence { get; set; }

    public string? ExpectedExtension { get; set; }

    [Display(AutoGenerateField = false)]
    public DateTime Date { get; set; }

    public string? FormatName { get; set; }

    [JsonIgnore]
    public ReadOnlyMemory<byte>? ByteSequenceAsBytes
    {
        // Spaces are stripped before HexToBytes is called, so "4A 4B" and "4A4B" give the same
        // result. A null or empty sequence is cached as empty bytes.
        get =>
            this.byteSequenceCache ??=
                (this.ByteSequence is { Length: > 0 } byteSequence
                    ? byteSequence.Replace(" ", string.Empty, StringComparison.Ordinal).HexToBytes()
                    : []);
    }
}

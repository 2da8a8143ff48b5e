/*
 * Decides whether a stream belongs to a file format by checking byte signatures at set offsets.
 * Each FormatIdentifier's position, either one offset or an inclusive "start-end" range, is turned
 * into a start/end pair for CustomParserHelpers.ContainsPattern. The stream-level check then
 * combines the per-identifier results with FormatOperator. Only JsonProperty members are
 * serialized, so InitialBytesToLoad stays 80 after loading.
 */
using INPUT.Lib.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;
using System.Collections.ObjectModel;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

[JsonObject(MemberSerialization.OptIn)]
public class FormatBuilder
{
    [JsonProperty(PropertyName = "FormatIdentifiers")]
    public ObservableCollection<FormatIdentifier> FormatIdentifiers { get; } = [];

    [JsonProperty(PropertyName = "FormatOperator")]
    public FormatOperatorEnum FormatOperator { get; set; } = FormatOperatorEnum.Or;

    [Display(AutoGenerateField = false)]
    public int InitialBytesToLoad { get; private set; } = 80;

    [JsonProperty(PropertyName = "Rules")]
    public ObservableCollection<FormatBuilderRule> Rules { get; } = [];

    [JsonConstructor]
    public FormatBuilder(IReadOnlyList<FormatBuilderRule> rules)
    {
        // A null list throws here; the parameterless constructor passes an empty list, so Rules
        // starts empty but usable.
        Guard.IsNotNull(rules);
        Rules.AddRange(rules);
    }

    public FormatBuilder() : this([]) { }

    [JsonProperty(PropertyName = "FormatDate")]
    public DateTime FormatDate
    {
        get
        {
            // Latest Date among the identifiers, or DateTime.MinValue when there are none; with no
            // setter it is written to JSON but not restored from it.
            return FormatIdentifiers == null || !FormatIdentifiers.Any() ? DateTime.MinValue : FormatIdentifiers.Max(x => x.Date);
        }
    }

    [JsonProperty(PropertyName = "AceFormatMessage")]
    public string? AceFormatMessage { get; set; }

    [JsonProperty(PropertyName = "IsInactive")]
    public bool IsInactive { get; set; } = false;

    [JsonProperty(PropertyName = "IsUtcDateTime")]
    public bool IsUtcDateTime { get; set; } = false;

    public bool IsFastLookup
    {
        get
        {
            // True when there are no identifiers, or when every position is one dash-free value or
            // a numeric range whose end is at least the start and at most 4096 past it: "10" and
            // "0-4096" pass, "0-4097" and "9-3" fail, and a null position splits to nothing and
            // fails.
            return FormatIdentifiers == null!
                    || FormatIdentifiers.Count == 0
                    || FormatIdentifiers.All(x =>
                        {
                            string[]? split = x.IdentifierPosition?.Split('-') ?? [];
                            return split switch
                            {
                                [string start] => true,
                                [string start, string end] when long.TryParse(start, CultureInfo.InvariantCulture, out long startPos) && long.TryParse(end, CultureInfo.InvariantCulture, out long endPos) && startPos <= endPos && !(startPos + 4096L < endPos) => true,
                                _ => false
                            };
                        }
                    );
        }
    }

    public bool IsFileMatch(Stream stream)
    {
        if (FormatIdentifiers == null)
            return false;

        // ToList checks every identifier before combining, with no short-circuit; with several
        // results, And needs all true and Or needs one.
        List<bool> fileMatches = FormatIdentifiers.Select(id => IsFileMatch(id, stream)).ToList();
        return fileMatches.Count switch
        {
            0 => false,
            1 => fileMatches[0],
            > 1 when FormatOperator == FormatOperatorEnum.And => fileMatches.All(x => x),
            > 1 => fileMatches.Any(x => x),
            _ => false
        };
    }

    public bool IsFileMatch(FormatIdentifier formatIdentifier, Stream stream)
    {
        ArgumentNullException.ThrowIfNull(formatIdentifier);

        long startPosition, endPosition;
        if (formatIdentifier.IdentifierPosition.Contains('-', StringComparison.Ordinal))
        {
            string[] splitter = formatIdentifier.IdentifierPosition.Split('-');
            startPosition = long.Parse(splitter[0], CultureInfo.InvariantCulture);
            // The written range is inclusive, so one is added to get an exclusive end: "4-7"
            // becomes (4, 8), four bytes. Only the first two dash-separated parts are read, and
            // non-numeric text makes long.Parse throw.
            endPosition = long.Parse(splitter[1], CultureInfo.InvariantCulture) + 1;

            // Compared after the +1, so "7-4" gives start 7 and end 5 and throws.
            if (endPosition < startPosition)
                throw new ArgumentException("IsFileMatch: Position error (" + formatIdentifier.IdentifierPosition + "): Start of range must be less than end of range");
        }
        else
        {
            startPosition = long.Parse(formatIdentifier.IdentifierPosition, CultureInfo.InvariantCulture);
            // A single offset spans exactly the signature: offset 16 with a 4-byte sequence gives
            // (16, 20). A missing sequence yields 0 here and is rejected just below.
            endPosition = (startPosition + formatIdentifier.ByteSequenceAsBytes?.Length) ?? 0;
        }

        if (formatIdentifier.ByteSequenceAsBytes == null)
            throw new ArgumentException($"IsFileMatch: FormatIdentifier {formatIdentifier.FormatName} has a null ByteSequence, which is not valid for matching.");

        return CustomParserHelpers.ContainsPattern(stream, formatIdentifier.ByteSequenceAsBytes.Value.Span, (startPosition, endPosition));
    }
}

/*
 * Expands %-tokens in an output path template into text taken from a node: its output types, its
 * stream name, its file date-time, the current time, its source extension or its input file name.
 * One regex built from the six token names finds each occurrence. A dictionary then maps the
 * captured name to the method that computes its text. In ProcessOutputFileName, each computed
 * value has invalid file-name characters turned into hyphens. ProcessMultipleOutputFileName
 * instead swaps every token for one string supplied by the caller.
 */
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace INPUT.Lib.Arguments
{
    public class ProcessFileNameHelper : IProcessFileNameHelper
    {
        protected readonly ILocalizer _StringLocalizer;
        private readonly ILogger<ProcessFileNameHelper> _Logger;
        private readonly IDateTimeProvider _DateTimeProvider;

        /// <summary>
        /// Fallback text for a token when the node lacks the data it needs.
        /// </summary>
        private const string NotApplicable = "NA";
        /// <summary>
        /// Names as written after "%". Datetime is spelled "FileDateTime" and CreatedDatetime is
        /// spelled "CurrentDateTime".
        /// </summary>
        public const string InputFileName = "InputFileName";
        public const string OriginalFileExtension = "OriginalFileExtension";
        public const string Datetime = "FileDateTime";
        public const string CreatedDatetime = "CurrentDateTime";
        public const string StreamName = "StreamName";
        public const string Type = "Type";

        private Dictionary<string, Func<INodeData, string>> Conversions { get; }

        private Regex Pattern { get; }

        public ProcessFileNameHelper(ILocalizer stringLocalizer, ILogger<ProcessFileNameHelper> logger, IDateTimeProvider dateTimeProvider)
        {
            _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _DateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));

            Conversions = new Dictionary<string, Func<INodeData, string>>(StringComparer.OrdinalIgnoreCase)
            {
                [Type] = OutputTypes,
                [StreamName] = FromStreamName,
                [Datetime] = FromDateTime,
                [CreatedDatetime] = FromCreatedDateTime,
                [OriginalFileExtension] = FileExtension,
                [InputFileName] = FromInputFileName,
            };

            // Group 1 captures whichever token name follows "%", and matching is case-sensitive
            // even though the lookup below ignores case; nothing after the name is consumed.
            Pattern = new Regex("%(" + string.Join('|', [Type, StreamName, Datetime, CreatedDatetime, OriginalFileExtension, InputFileName]) + ")");
        }
        public string ProcessOutputFileName(INodeData node, string outputPath)
        {
            // A null template yields an empty string, not an exception.
            if (outputPath == null) { return string.Empty; }

            return Pattern.Replace(outputPath,
                match =>
                {
                    var searchToken = match.Groups[1].Value;

                    if(Conversions.TryGetValue(searchToken, out var tokenAction))
                    {
                        // FixupPathCharacters runs on every token value, so a value cannot add
                        // directory separators to the template.
                        return FixupPathCharacters(tokenAction(node)!);
                    }

                    _Logger.ErrorNoMatchingOutputNameToken(searchToken);
                    return NotApplicable;
                }
            );
        }

        /// <summary>
        /// Splits on each invalid file-name character and rejoins with "-", so each such character
        /// becomes one hyphen; for example "a/b" becomes "a-b".
        /// </summary>
        private static string FixupPathCharacters(string replacement)
        {
            return string.Join("-", replacement.Split(System.IO.Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// BaseInputNodeData is tested before BaseNodeData, so a node that matches both uses the
        /// input type's OutputTypes; any other node gives "NA".
        /// </summary>
        private string OutputTypes(INodeData node)
            => node is BaseInputNodeData inputNode ? inputNode.OutputTypes.ToString()
                : node is BaseNodeData baseNode ? baseNode.OutputTypes.ToString()
                : NotApplicable;

        /// <summary>
        /// A file node with several streams gives "Multiple". With exactly one stream it recurses
        /// into that stream. With no streams or null Streams it gives "NA".
        /// </summary>
        private string FromStreamName(INodeData node)
        {
            if (node is StreamInputNodeData streamNodeData)
                return Path.GetFileNameWithoutExtension(FixupPathCharacters(streamNodeData.Name));

            if (node is FileInputNodeData fileNode
                && fileNode.Streams is { Count: var streamCount })
            {
                if (streamCount > 1)
                    return "Multiple";

                if (streamCount == 1
                    && fileNode.Streams[0] is { } streamChild)
                    return FromStreamName(streamChild);
            }

            return NotApplicable;
        }

        /// <summary>
        /// A null OriginalDateTime and DateTime.MinValue are both treated as missing and give "NA".
        /// </summary>
        private string FromDateTime(INodeData node)
        {
            return node is BaseInputNodeData inputNode
                && inputNode.OriginalDateTime is { } original
                && !original.Equals(DateTime.MinValue)
                ? FromDateTime(original)
                : NotApplicable;
        }

        /// <summary>
        /// The date part uses the current culture's short date pattern, while the time is invariant
        /// HH-mm-ss. Date separators such as "/" are later turned into hyphens by the fixup.
        /// </summary>
        private static string FromDateTime(DateTime dateTime)
        {
            return dateTime.ToShortDateString() + dateTime.ToString(" HH-mm-ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Ignores the node and reads the injected provider's Now once for each token occurrence.
        /// </summary>
        private string FromCreatedDateTime(INodeData node)
        {
            return FromDateTime(_DateTimeProvider.Now);
        }

        /// <summary>
        /// Returns the last extension without its dot, so "movie.MP4" gives "MP4". A path with no
        /// extension gives an empty string, not "NA".
        /// </summary>
        private static string FileExtension(INodeData node)
        {
            return node is BaseFileInputNodeData input
                ? Path.GetExtension(input.FilePath).Replace(".", "" , StringComparison.Ordinal)
                : NotApplicable;
        }

        /// <summary>
        /// A stream defers to its parent file node. A file whose Name equals its path's file name
        /// (ignoring case) uses that name without the extension; otherwise it uses Name. Dots then
        /// become underscores: "clip.v2.mp4" as both the name and the path gives "clip_v2".
        /// </summary>
        private string FromInputFileName(INodeData node)
        {
            return FixupPathCharacters((node switch
            {
                StreamInputNodeData stream => FromInputFileName(stream.FileNodeData),
                BaseFileInputNodeData file => string.Equals(file.Name, Path.GetFileName(file.FilePath), StringComparison.OrdinalIgnoreCase)
                                                ? Path.GetFileNameWithoutExtension(file.FilePath)
                                                : file.Name,
                BaseInputNodeData input => input.Name,
                _ => NotApplicable
            }).Replace(".", "_", StringComparison.Ordinal));
        }

        /// <summary>
        /// Every token is replaced by the one given string; when that string is null or empty, the
        /// token name without "%" is left in place.
        /// </summary>
        public string ProcessMultipleOutputFileName(string replacementString, string outputPath)
        {
            if (outputPath == null) { return string.Empty; }

            // The replacement is inserted through a MatchEvaluator, so "$" is taken literally, and
            // it skips FixupPathCharacters.
            return Pattern.Replace(outputPath,
                match => !string.IsNullOrEmpty(replacementString)
                    ? replacementString
                    :match.Groups[1].Value
                );
        }
    }
}

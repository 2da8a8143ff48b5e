using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx
{
	public class QbxFormat : IFileFormat
	{
		/// <inheritdoc/>
		public QbxFormat(IQbxParser qbxParser)
		{
			QbxParser = qbxParser ?? throw new ArgumentNullException(nameof(qbxParser));
		}

		/// <summary>
		/// Parser for QBX data
		/// </summary>
		private IQbxParser QbxParser { get; }

		/// <inheritdoc/>
		public string Name => "QBX";

		/// <inheritdoc/>
		public IEnumerable<string> KnownExtensions =>
		[
			"qbx"
		];

		/// <inheritdoc/>
		public bool Supports(Stream stream)
		{
			// Detection reads from the start regardless of where the caller left the stream.
			stream.Position = 0;
			using var reader = new BigEndianReader(stream, Encoding.ASCII, true);
			// The first four bytes are the size of the first box, so a second "qbox" tag at size +
			// 4 confirms a following box begins where the first one ends; both tags must match. The
			// size is read only once the first tag is there, so a shorter stream is not claimed.
			return CustomParserHelpers.MatchesPattern(stream, Indicator.Span, 4) &&
					CustomParserHelpers.MatchesPattern(stream, Indicator.Span, reader.ReadInt32() + 4);
		}

		/// <inheritdoc/>
		public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
		{
			// Only an existing regular file is accepted; a directory or a missing path ends in
			// FileNotFoundException.
			if (!PathHelper.TryGetInfo(nodeData.FilePath, out var fsInfo) ||
				fsInfo is not FileInfo fileInfo ||
				!fileInfo.Exists)
			{
				throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);
			}

			return new CalreroParseResult(fileInfo.FullName)
			{
				Status = CalreroParseResult.ParseResultStatus.Success,
				ParsedSegments = (await QbxParser.Carve(fileInfo, options).ConfigureAwait(false)).ToList(),
			};
		}

		/// <summary>
		/// The four-byte tag that follows each box's size field, also read as a big-endian integer
		/// when checking boxes.
		/// </summary>
		public static ReadOnlyMemory<byte> Indicator { get; } = "qbox"u8.ToArray();
	}
}

/*
 * Decides whether a file stays in the list. A file is rejected if its extension is in the
 * configured exclusion list, or if it is at or below the size threshold and its extension is not
 * in the small-file exception set. When the empty-files option is on, zero-length files and files
 * whose bytes all share one value are also rejected. Settings are read again from the options
 * monitor on each call, so changes apply to the next file checked.
 */
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Buffers;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace INPUT.ViewModels.FileList;

public class FileListExclusionHandler : IFileListExclusionFilter
{
	private IOptionsMonitor<IgnoreFilesSettings> Settings { get; }

	public FileListExclusionHandler(IOptionsMonitor<IgnoreFilesSettings> settings)
	{
		Settings = settings;
	}

	public bool Accept(FileInfo file)
	{
		var extensions = Settings.CurrentValue.Extensions;
		// Extensions are compared without leading dots or whitespace and ignoring case, so ".JPG"
		// in settings matches "photo.jpg".
		var targetExtensions = new HashSet<string>(extensions.Select(e => e.Trim().TrimStart('.')), StringComparer.InvariantCultureIgnoreCase);

		var extensionIsInExclusionList = targetExtensions.Contains( file.Extension.Trim().TrimStart('.') );
		if (extensionIsInExclusionList)
			return false;

		if (IsSmallWithoutInterest(file))
			return false;

		// With EmptyFiles off, the file is accepted without opening it.
		if (Settings.CurrentValue.EmptyFiles == false)
			return true;

		if (file.Length == 0)
			return false;

		if (SingleByteContents(file))
			return false;

		return true;

		bool IsSmallWithoutInterest(FileInfo file)
		{
			// SmallerFiles counts thousands of bytes, so a setting of 5 rejects files up to 5000
			// bytes.
			return file.Length <= Settings.CurrentValue.SmallerFiles * 1000 /* K Bytes */
				&& IgnoreFilesSettings.SmallerFileExclusions.Contains(file.Extension) == false;
		}

		bool SingleByteContents(FileInfo file)
		{
			var distinctBytes = new HashSet<byte>();
			using var buffer = SpanOwner<byte>.Allocate(128);
			using (var stream = file.OpenRead())
			{
				var bufferSpan = buffer.Span;
				int bytesRead;
				// Reading stops at the second distinct byte, so only files made of one repeated
				// byte are read to the end.
				while ((bytesRead = stream.Read(bufferSpan)) > 0)
				{
					for (int i = 0; i < bytesRead; i++)
					{
						distinctBytes.Add(bufferSpan[i]);
						if (distinctBytes.Count > 1)
						{
							return false;
						}
					}
				}
			}
			return true;
		}
	}
}

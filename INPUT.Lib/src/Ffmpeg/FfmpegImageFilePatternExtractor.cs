using INPUT.Lib.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace INPUT.Lib.Ffmpeg;

/// <summary>
/// Class that handles converting a set of image filenames to an Ffmpeg format string.
/// </summary>
/// <remarks>
/// https://ffmpeg.org/ffmpeg-formats.html#image2-1
/// </remarks>
public static partial class FfmpegImageFilePatternExtractor
{
	/// <summary>
	/// Given a file format and a directory, attempt to get a file pattern of matching files.
	/// </summary>
	/// <param name="directory">The directory to search.</param>
	/// <returns>A file pattern, or null if no pattern is match.</returns>
	public static string GetPattern(DirectoryInfo directory)
	{
		var numberMatcher = Number();
		var fileInfoNames = directory
			.EnumerateFiles()
			.Select(static x => x.Name)
			.ToList();

		var candidates = new HashSet<string>();

		if (fileInfoNames.Count == 0)
		{
			// With no files at all, "*" is the only candidate, and since nothing can rule it out
			// it is returned.
			candidates.Add("*");
		}

		// Use the matcher to replace each number with the ffmpeg
		// pattern thing. E.g. "10" would become "%d" and "007" would become "%03d".
		foreach (var name in fileInfoNames)
		{
			// In the interim, we double up any adjacent percent characters.
			// This is necessary because of a subtlety with the way ffmpeg treats
			// specifiers. Therefore, we need to double-up percent characters.
			// Obviously, we have to undo that at some point.
			var inputName = name.Replace("%", "%%", StringComparison.Ordinal);
			var formatStrings = numberMatcher
				.Matches(inputName)
				.OfType<Match>();

			foreach (var match in formatStrings)
			{
				var leadingZeros = match.Value.TakeWhile(static c => c == '0').Count();
				// Zero-padded runs keep their width: "007" has two leading zeros and becomes
				// "%03d". A run starting with "0" that is all zeros, such as "00", gives "%02d".
				var resultValue = leadingZeros == 0 ? match.Result("%d") : $"%0{match.Value.Length}d";
				// Each number in a name yields its own candidate, so "a1b2.png" gives "a%db2.png"
				// and "a1b%d.png".
				candidates.Add(inputName[..match.Index] + resultValue + inputName[(match.Index + match.Length)..]);
			}
		}

		// Iterates a copy because candidates are removed inside the loop.
		foreach (var candidate in candidates.ToList())
		{
			var matcher = GetRegexForPattern(candidate);
			var matcherExtension = Path.GetExtension(candidate) ?? "";
			// A candidate is dropped if any file with the same extension fails to match it, so the
			// result must cover every such file.
			var matches = fileInfoNames
				.Where(x => x.EndsWith(matcherExtension, StringComparison.OrdinalIgnoreCase))
				.Where(x => !matcher.IsMatch(x));
			foreach (var item in matches)
			{
				candidates.Remove(candidate);
			}
		}

		// HashSet order is unspecified, so when several candidates survive the choice among them
		// is arbitrary.
		var result = candidates.FirstOrDefault();

		if (!string.IsNullOrWhiteSpace(result))
			return Path.Combine(directory.FullName, result);

		return null;
	}

	/// <summary>
	/// Gets the files, on the file system, that match this pattern.
	/// </summary>
	/// <param name="pattern">The FFmpeg-style pattern. E.g. <c>directory/img%d06.png</c></param>
	public static IEnumerable<FileInfo> GetFilesMatchingPattern(string pattern)
	{
		var directoryPath = Path.GetDirectoryName(pattern);
		if (!string.IsNullOrWhiteSpace(directoryPath))
		{
			if (!System.IO.Directory.Exists(directoryPath))
				yield break;

			foreach (var result in GetPathsMatchingPattern(pattern, System.IO.Directory.EnumerateFiles(directoryPath)))
			{
				yield return new FileInfo(result);
			}
		}
	}

	public static IEnumerable<string> GetPathsMatchingPattern(string pattern, IEnumerable<string> paths)
	{
		var regex = GetRegexForPattern(pattern);
		foreach (var item in paths
			.Where(x => regex.IsMatch(x))
			.OrderBy(static x => x, new NaturalStringComparer()))
		{
			yield return item;
		}
	}

	private static Regex GetRegexForPattern(string pattern)
	{
		// Escape first, then undo the doubled percents, then turn each "%d" or "%0Nd" specifier
		// into a FileNumber group.
		return new Regex(
			@"(?:^|[\\/])" + Regex
				.Replace(
					Regex
						.Escape(pattern ?? "")
						.Replace("%%", "%", StringComparison.Ordinal),
					"%(0*(?<NumDigits>\\d+))?d",
					static match =>
					{
						var group = match.Groups["NumDigits"];
						var numDigits = group.Value;
						if (string.IsNullOrEmpty(numDigits))
						{
							// Plain "%d" accepts a number without leading zeros, or a lone "0".
							return "(?<FileNumber>([1-9]\\d*)|0)";
						}
						else
						{
							// "%0Nd" requires exactly N digits; "%03d" becomes \d{3}.
							return $@"(?<FileNumber>\d{{{numDigits}}})";
						}
					}) + "$",
			RegexOptions.Compiled);
	}

	[GeneratedRegex(@"\d+")]
	private static partial Regex Number();
}

/*
 * Turns the related files of a node into vault frames, reads the bytes of each frame, and maps
 * camera ids to names. Files that share a path without extension form one group. Each group opens
 * an fl4/vl4 or fl3/vl3 index as a vault and streams its frames by capture time. Read then pulls
 * each frame's bytes from the media file at the stored offset.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.FL4;

internal static class Fl4VaultExtensions
{
	public static IEnumerable<IVaultFrame> Frames(this BaseFileInputNodeData nodeData)
	{
		// Grouping by the path with its extension removed puts "a.fl4" and "a.vl4" under the key
		// "a". SelectMany then yields the frames of each group's vault in turn.
		return nodeData.AggregateInfo.RelatedFiles.GroupBy(x => Path.ChangeExtension(x.Path, null)).SelectMany(Frames);
	}
	private static IEnumerable<IVaultFrame> Frames(this IGrouping<string, RelatedPath> group)
	{
		// In an iterator, the using block keeps the vault open until enumeration ends or the
		// enumerator is disposed, so the lazy query is read while the context is still alive.
		using var vault = Vault(group);
		var frames = vault?.Frames.OrderBy(x => x.CaptureDateTime);
		if(frames is null)
		{
			yield break;
		}

		foreach(var frame in frames)
		{
			yield return frame;
		}
	}
	
	/// <summary>
	/// The group key has no extension, so TryGetRelated adds each one to it. The fl4/vl4 pair wins
	/// over fl3/vl3, and null comes back when neither pair is complete.
	/// </summary>
	private static IVaultContext? Vault(this IGrouping<string, RelatedPath> paths)
	{
		var file = new FileInfo(paths.Key);

		if(file.TryGetRelated(".fl4", out var flFile) && file.TryGetRelated(".vl4", out var vlFile))
		{
			return new Vl4Context(vlFile, flFile);
		}
		
		if(file.TryGetRelated(".fl3", out var fl3File) && file.TryGetRelated(".vl3", out var vl3File))
		{
			return new Vl3Context(vl3File, fl3File);
		}
		
		return null;
	}

	public static async ValueTask<ReadOnlyMemory<byte>> Read(this IVaultFrame frame, CancellationToken cancellationToken)
	{
		Guard.IsNotNull(frame);
		
		Memory<byte> frameData;
		frameData = new byte[frame.FrameLength];
		using (var input = frame.File.OpenRead())
		{
			input.Position = frame.FrameOffset;
#pragma warning disable CA1835
			// This is a single read, so the slice below can be shorter than FrameLength if the
			// stream returns fewer bytes.
			var bytesRead = await input.ReadAsync(frameData, cancellationToken).ConfigureAwait(false);
#pragma warning restore CA1835
			return frameData[..bytesRead];
		}
	}

	public static IReadOnlyDictionary<int, string?> Channels(this BaseFileInputNodeData nodeData)
	{
		var channelNames = new Dictionary<int,string?>();
		// Only the first .sl2 file found is used. Without one the dictionary comes back empty.
		var sl2 = nodeData.AggregateInfo.RelatedFiles.FirstOrDefault(x => x.Path.EndsWith(".sl2", StringComparison.InvariantCultureIgnoreCase));
		if(sl2 is not null)
		{
			var document = XDocument.Load(sl2.Path);
			var cameraSetup = document.XPathSelectElement("//CameraSetup");
			foreach(var cameraSetupElement in cameraSetup?.Elements() ?? [])
			{
				// An element named "CamInfoV1012" gives camera id 12. A failed match leaves the
				// group empty, which TryParse rejects, so the element is skipped.
				var match = System.Text.RegularExpressions.Regex.Match(cameraSetupElement.Name.LocalName, @"CamInfoV10(\d+)");
				if(match is not null && int.TryParse(match.Groups[1].Value, out var cameraId))
				{
					var json = cameraSetupElement.Attribute("Data")?.Value ?? string.Empty;
					var node = System.Text.Json.JsonSerializer.Deserialize<JsonNode>(json);
					if(node is not null)
					{
						// A repeated camera id keeps the name from the last element.
						channelNames[cameraId] = node["cameraName"]?.GetValue<string>();
					}
				}
			}
		}
		
		return channelNames;
	}
	
	/// <summary>
	/// Looks for a file with the same name and the given extension in the same directory, ignoring
	/// case. It returns false when the file or its directory is null. SingleOrDefault throws if
	/// more than one file matches.
	/// </summary>
	public static bool TryGetRelated([NotNullWhen(true)] this FileInfo? file, string extension, [NotNullWhen(true)] out FileInfo? result)
	{
		result = null;
		if(file?.Directory is not { } directory)
		{
			return false;
		}
			
		var relatedFileName = Path.ChangeExtension(file.Name, extension);
		var enumerationOptions = new EnumerationOptions
		{
			RecurseSubdirectories = false,
			MatchCasing = MatchCasing.CaseInsensitive,
			MatchType = MatchType.Simple,
		};
		result = directory.EnumerateFiles(relatedFileName, enumerationOptions).SingleOrDefault();
		return result is not null;
	}
}

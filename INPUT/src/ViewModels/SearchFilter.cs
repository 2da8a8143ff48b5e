using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels;

/// <summary>
/// Describes a search across the tagging view's node tree.
/// </summary>
/// <param name="SearchText">Free-text term matched case-insensitively against each metadata item's default display value.</param>
/// <param name="Id">Evidence ID matched case-insensitively against the node's evidence ID metadata.</param>
/// <param name="Title">The node's title, matched case-insensitively against its metadata title.</param>
/// <param name="StartDate">Earliest allowed file creation date, or <see langword="null"/> for no lower bound.</param>
/// <param name="EndDate">Latest allowed file creation date, or <see langword="null"/> for no upper bound.</param>
/// <param name="Subclips"><see langword="true"/> to include subclip nodes in a restricted result; when neither this nor <paramref name="Markers"/> is set, every node kind is allowed.</param>
/// <param name="Markers"><see langword="true"/> to include marker nodes in a restricted result; when neither this nor <paramref name="Subclips"/> is set, every node kind is allowed.</param>
/// <param name="Metadata">Tag name paired with its required (case-insensitive) value; values of the same name are OR'ed, distinct names are AND'ed, blank values are ignored.</param>
public record SearchFilter
(
	string? SearchText = null,
	string? Id = null,
	string? Title = null,
	DateTime? StartDate = null,
	DateTime? EndDate = null,
	bool Subclips = false,
	bool Markers = false,
	IReadOnlyList<(string Name, string Value)>? Metadata = null
)
{
	/// <summary>
	/// Determines whether <paramref name="node"/> satisfies this filter.
	/// </summary>
	public bool IsMatch(IInputNode node)
	{
		// Starts true so each active check can only narrow the result; with no criteria every node
		// matches.
		var isMatch = true;

		// Only node-backed entries carry tag/date data; other rows skip those checks.
		if (node is BaseInputNode { NodeMetadata: { } md })
		{
			var searchTerm = SearchText?.Trim();
			if (searchTerm is { Length: > 0 })
			{
				isMatch &= ContainsIgnoreCase(md.GetDefaultDisplay(), searchTerm);
			}

			var title = Title?.Trim();
			if (title is { Length: > 0 })
			{
				isMatch &= ContainsIgnoreCase(md.GetTitle(), title);
			}

			var norderioId = Id?.Trim();
			if (norderioId is { Length: > 0 })
			{
				isMatch &= ContainsIgnoreCase(md.Get<string>(MetadataKey.NorderioId), norderioId);
			}

			if (StartDate is not null || EndDate is not null)
			{
				// The file date is read in the current time zone, so the same filter can match
				// differently after that setting changes.
				var provider = Locator.GetRequiredService<ITimeZoneProvider>();
				if (md.GetFileDateTime(provider.Current) is { } fileTime)
				{
					// A lifted comparison against a null bound is false, so a missing StartDate or
					// EndDate leaves that side open; both bounds are inclusive.
					if (fileTime < StartDate || fileTime > EndDate)
					{
						isMatch = false;
					}
				}
				else
				{
					// A node with no resolvable file date fails any date filter rather than
					// passing it by default.
					isMatch = false;
				}
			}

			if (Metadata is { } metadataFilters)
			{
				foreach (var group in metadataFilters
					.Where(pair => pair.Value.Trim() is { Length: > 0 })
					.GroupBy(x => x.Name))
				{
					var nodeTagValue = md.Get<string>(group.Key);
					// A node lacking the tag compares as empty, so it fails whenever the group
					// holds a non-blank value. The value is matched untrimmed even though
					// blankness was tested on the trimmed form.
					isMatch &= group.Any(pair => ContainsIgnoreCase(nodeTagValue ?? string.Empty, pair.Value));
				}
			}
		}

		// Kind restriction is applied to every node, including rows without metadata, which
		// otherwise always pass the field checks.
		var nodeKindMatch = Subclips switch
		{
			true when Markers => node is SubclipInputNode or MarkerInputNode,
			true => node is SubclipInputNode,
			false when Markers => node is MarkerInputNode,
			false => true,
		};

		return isMatch && nodeKindMatch;
	}

	/// <summary>
	/// Case-insensitive containment check used by the per-field and metadata predicates.
	/// </summary>
	internal static bool ContainsIgnoreCase(string? value, string search)
		=> value?.Contains(search, StringComparison.CurrentCultureIgnoreCase) ?? false;
}

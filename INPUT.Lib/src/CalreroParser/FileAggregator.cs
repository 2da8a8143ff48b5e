/*
 * Builds a tree of aggregator items from file and directory paths. Each existing path becomes a
 * directory node, the result of extracting a zip, a group produced by the first aggregate format
 * that recognises it, or a plain file item. Paths that are neither a directory nor a file are
 * dropped. A directory that no format groups becomes a node whose children are built recursively.
 * Otherwise its aggregates and loose files are returned flat and sorted by name, with a shared
 * consumed set keeping grouped files from reappearing as loose ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser
{
	public class FileAggregator : IFileAggregator
	{
		/// <summary>
		/// Order matters: for both files and directories, the first format giving a non-null or
		/// non-empty result wins and later formats are not asked.
		/// </summary>
		private readonly IEnumerable<IAggregateFormat> _AggregateFormats;
		private readonly IZipDetector _ZipDetector;
		private readonly ExtractZip _ExtractZip;

		public FileAggregator(
			IEnumerable<IAggregateFormat> aggregateFormats,
			IZipDetector zipDetector,
			ExtractZip extractZip)
		{
			_AggregateFormats = aggregateFormats ?? throw new ArgumentNullException(nameof(aggregateFormats));
			_ZipDetector = zipDetector ?? throw new ArgumentNullException(nameof(zipDetector));
			_ExtractZip = extractZip ?? throw new ArgumentNullException(nameof(extractZip));
		}

		/// <summary>
		/// Generates a <see cref="AggregatorResult"/> which represents a hierachy of files that are either singular files, grouped files based on a <see cref="IAggregateFormat"/> or a zip aggregated <see cref="IAggregateFormat"/>
		/// </summary>
		public async Task<AggregatorResult> AggregateFiles(IEnumerable<string> paths, CancellationToken cancellationToken)
		{
			// Uses a predicate that accepts every path.
			return await AggregateFiles(paths, _ => true, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Generates a <see cref="AggregatorResult"/> which represents a hierachy of files that are either singular files, grouped files based on a <see cref="IAggregateFormat"/> or a zip aggregated <see cref="IAggregateFormat"/>
		/// </summary>
		/// <param name="predicate">Used to determine if a file matching the path could possiblly be included within an aggregate, </param>
		public async Task<AggregatorResult> AggregateFiles(IEnumerable<string> paths, Predicate<string> predicate, CancellationToken cancellationToken)
		{
			// Paths are expanded in their given order and the results are flattened into one list,
			// so a path that does not exist adds nothing.
			return new AggregatorResult(await paths.ToAsyncEnumerable().SelectMany(p => Items(p, predicate, cancellationToken)).ToListAsync(cancellationToken).ConfigureAwait(false));
		}

		private IAsyncEnumerable<AggregatorItemBase> Items(string path, Predicate<string> predicate, CancellationToken cancellationToken)
		{
			// The directory check comes first, so a path naming a directory is never handled as a
			// file.
			var directory = new DirectoryInfo(path);
			if (directory != null && directory.Exists)
			{
				return ToItem(directory, predicate, cancellationToken);
			}
			var file = new FileInfo(path);
			if (file != null && file.Exists)
			{
				return ToItem(file, predicate, cancellationToken);
			}
			return AsyncEnumerable.Empty<AggregatorItemBase>();
		}

		private async IAsyncEnumerable<AggregatorItemBase> ToItem(FileInfo file, Predicate<string> predicate, [EnumeratorCancellation] CancellationToken cancellationToken)
		{
			// When the predicate rejects a file, nothing is yielded, even for a zip.
			if (predicate(file.FullName))
			{
				if (_ZipDetector.IsZipFile(file))
				{
					// If extraction returns null, the zip yields nothing and is never tried as an
					// aggregate or a plain file.
					AggregatorItemBase? extractedZip = await _ExtractZip(file, cancellationToken).ConfigureAwait(false);
					if (extractedZip is not null)
					{
						yield return extractedZip;
					}
					yield break;
				}

				// Select is lazy, so formats are asked one at a time, with cancellation checked
				// before each, until the first non-null result.
				AggregatedFileInfo? aggregate = _AggregateFormats.Select(x =>
				{
					cancellationToken.ThrowIfCancellationRequested();

					return x.Aggregate(file);
				}).FirstOrDefault(x => x != null);

				// When an aggregate's path can't be resolved, FromAggregate returns null and the
				// file is dropped rather than falling back to a FileItem.
				AggregatorItemBase? single = aggregate != null ? FromAggregate(aggregate) : new FileItem(file);
				if (single is not null)
				{
					yield return single;
					yield break;
				}
			}
		}

		private static AggregateItem? FromAggregate(AggregatedFileInfo aggregate)
		{
			if (!PathHelper.TryGetInfo(aggregate.Path, out var info)) return null;

			// An aggregate without its own name takes the name of its resolved path.
			var aggregateItem = new AggregateItem(aggregate.Name ?? info.Name)
			{
				Source = info,
				Files = aggregate.AggregatedFilePaths,

				Type = aggregate.AggregateInputNodeType
			};

			return aggregateItem;
		}

		private async IAsyncEnumerable<AggregatorItemBase> ToItem(DirectoryInfo directory, Predicate<string> predicate, [EnumeratorCancellation] CancellationToken cancellationToken)
		{
			var consumed = new HashSet<string>();

			// Each format's directory result is materialised, and the first non-empty list stops
			// the search.
			var aggregate = _AggregateFormats
				.Select(x => x.Aggregate(directory).ToList())
				.FirstOrDefault(x => x.Count != 0);

			if (aggregate is null)
			{
				// Fallback to a normal directory node
				var item = await ToDir().ConfigureAwait(false);
				yield return item;
				yield break;

				// Children are visited in full-name order, and the Where filter runs lazily after
				// earlier children pass through MarkConsumed. So a file aggregate that claims
				// later siblings keeps those siblings from being emitted again.
				async Task<DirectoryItem> ToDir()
				{
					var children = await directory.EnumerateFileSystemInfos()
						.OrderBy(x => x.FullName)
						.Where(x => !consumed.Contains(x.FullName))
						.ToAsyncEnumerable()
						.SelectMany(fsi => fsi switch
						{
							DirectoryInfo childDir => ToItem(childDir, predicate, cancellationToken),
							FileInfo childFile => ToItem(childFile, predicate, cancellationToken),
							_ => AsyncEnumerable.Empty<AggregatorItemBase>()
						})
						.Select(MarkConsumed)
						.ToListAsync(cancellationToken)
						.ConfigureAwait(false);

					return new DirectoryItem(directory)
					{
						Children = children
					};
				}
			}

			// Only the directory's own files are collected; subdirectories are not visited in this
			// branch.
			var files = new HashSet<string>();

			files.AddRange(directory
				.EnumerateFiles()
				.Select(x => x.FullName)
				);

			// Every path grouped by any aggregate is marked consumed before loose files are
			// filtered.
			var related = aggregate.SelectMany(afi => afi.AggregatedFilePaths, (afi, api) => api.Path).ToList();
			consumed.AddRange(related);

			// Any files that isnt linked to a stdObject file should be added as themselves
			var looseFiles = files
				.ToAsyncEnumerable()
				.Where(x => !consumed.Contains(x))
				.Select(x => new FileInfo(x))
				.SelectMany(item => ToItem(item, predicate, cancellationToken));

			// Ordering the results to get a constant file ordering
			var ordered = aggregate
				.Select(FromAggregate)
				.OfType<AggregatorItemBase>()
				.ToAsyncEnumerable()
				.Concat(looseFiles)
				.Select(MarkConsumed)
				.OrderBy(x => x.Name);

			// OrderBy buffers the whole sequence, so nothing is yielded until every aggregate and
			// loose file has been built.
			await foreach (var result in ordered.WithCancellation(cancellationToken))
			{
				yield return result;
			}

			// FileItems contribute their own path and AggregateItems their grouped file paths;
			// directory items add nothing.
			AggregatorItemBase MarkConsumed(AggregatorItemBase item)
			{
				consumed.AddRange(item switch
				{
					FileItem file => new[] { file.Item.FullName },
					AggregateItem aggregateItem => aggregateItem.Files.Select(x => x.Path),
					_ => Array.Empty<string>()
				});

				return item;
			}
		}
	}
}

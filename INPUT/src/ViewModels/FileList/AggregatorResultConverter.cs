/*
 * Turns an aggregation result into file-list input groups. ToGroups first gathers every file the
 * exclusion filter rejects, searching nested directories too. It asks the user through a dialog
 * whether to ignore them, and if the dialog returns false the set is emptied so nothing is
 * dropped. Items are then sorted by natural name order: each directory becomes its own group, and
 * loose items are collected into one localized folder group yielded last. The static zip helpers
 * run an extraction dialog, write the archive's entries to a folder, and re-aggregate only the
 * extracted files into a directory item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.Services.FileList;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.ViewModels.FileList;

public class AggregatorResultConverter(
    ILocalizer stringLocalizer,
    IFileListExclusionFilter resultFilter,
    IDialogService dialogService,
    IMessenger messenger,
    IServiceProvider serviceProvider) : IAggregatorResultConverter
{
	private ILocalizer StringLocalizer { get; } = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
	private IFileListExclusionFilter ResultFilter { get; } = resultFilter ?? throw new ArgumentNullException(nameof(resultFilter));
	private IDialogService DialogService { get; } = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
	private IMessenger Messenger { get; } = messenger ?? throw new ArgumentNullException(nameof(messenger));
	private IServiceProvider ServiceProvider { get; } = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));

	public async IAsyncEnumerable<FileGroupInputNode> ToGroups(AggregatorResult result)
	{
		// Reference equality means membership is by instance, so the FileItem objects found here
		// must be the same ones Node later checks.
		var exclusions = new HashSet<FileItem>(Filter(result.Items), ReferenceEqualityComparer.Instance);

		// Must finish before any node is built, because the Node overloads consult this set.
		await CheckExclusions(exclusions).ConfigureAwait(false);

		var folder = new List<BaseInputNode>();

		// Natural ordering puts "file2" before "file10".
		foreach (var item in result.Items.OrderBy(x => x.Name, new WindowsNaturalStringComparer()))
		{
			if (item is DirectoryItem directory)
			{
				// An empty directory yields null here and is skipped without producing a group.
				if (Node(directory, exclusions) is FileGroupInputNode node)
					yield return node;

				continue;
			}

			if (Node(item, exclusions) is { } inputNode)
				folder.Add(inputNode);
		}

		// The pooled group has an empty key and comes after all directory groups.
		if (folder.Count is not 0)
		{
			var group = new FileGroupInputNode(string.Empty, StringLocalizer.GetString(LocalizationKey.FileList_Settings_Folder_Text));
			group.Children.AddRange(folder);

			yield return group;
		}
	}

	private async Task CheckExclusions(HashSet<FileItem> exclusions)
	{
		if (exclusions.Count is 0)
			return;

		// The dialog receives the excluded paths sorted and stripped of their shared directory
		// prefix.
		var result = await DialogService.ShowDialog((Action<IgnoreFilesViewModel>)(vm => vm.Paths = TrimCommonBase(exclusions.Select(x => x.Item.FullName)
																																		   .OrderBy(x => x))
																																		   .ToList()))
									   .ConfigureAwait(false);

		// Only an explicit false empties the set; any other result keeps the exclusions.
		if (result is false)
			exclusions.Clear();
	}

	private static IEnumerable<string> TrimCommonBase(IEnumerable<string> paths)
	{
		var list = paths.ToList();

		if (list.Count <= 1)
			return list;

		// The first path's directory segments are the candidate prefixes; with no directory part,
		// the paths are returned as they are.
		var parts = Path.GetDirectoryName(list[0])?.Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries);

		if (parts is null)
			return list;

		// Tries the longest prefix first and stops at depth 1, so the first segment alone is never
		// stripped. Example: "C:\a\b\x.pdf" and "C:\a\c\y.pdf" give parts [C:, a, b]; "C:\a\b"
		// fails, "C:\a" matches, producing "\b\x.pdf" and "\c\y.pdf".
		for (var depth = parts.Length - 1; depth >= 1; depth--)
		{
			var prefix = string.Join(Path.DirectorySeparatorChar, parts.Take(depth + 1));

			if (list.All(x => x.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)))
				return list.Select(x => x.Substring(prefix.Length))
						   .Select(x => x.TrimStart(Path.DirectorySeparatorChar))
						   .Select(x => $"{Path.DirectorySeparatorChar}{x}");
		}

		return list;
	}

	private IEnumerable<FileItem> Filter(IEnumerable<AggregatorItemBase> items)
	{
		foreach (var item in items)
		{
			switch (item)
			{
				// Accepted files and items that are neither files nor directories yield nothing.
				case FileItem file when !ResultFilter.Accept(file.Item):
					yield return file;
					break;
				case DirectoryItem directory:
					foreach (var child in Filter(directory.Children))
						yield return child;
					break;
			}
		}
	}

	[SuppressMessage("Style", "IDE0060", Justification = "Api Compatibility")]
	private BaseInputNode? Node(AggregatorItemBase item, HashSet<FileItem> exclusions)
	{
		try
		{
			// Dynamic binding selects the overload that matches the item's runtime type; a binding
			// failure gives null.
			return Node((dynamic)item, exclusions);
		}
		catch (RuntimeBinderException)
		{
			return null;
		}
	}

	private BaseInputNode? Node(FileItem item, HashSet<FileItem> exclusions)
	{
		if (exclusions.Contains(item))
			return null;

		// The PDF check runs before the spreadsheet check; anything else becomes a plain
		// FileInputNode.
		var type = item.Item.IsPdfFile()
				   ? typeof(PdfFileInputNode)
				   : item.Item.IsSpreadsheet()
					   ? typeof(SpreadsheetFileInputNode)
					   : typeof(FileInputNode);

		// The full path is passed explicitly; other constructor arguments are resolved from the
		// service provider.
		var node = ActivatorUtilities.CreateInstance(ServiceProvider, type, item.Item.FullName) as BaseInputNode;

		if (node is null)
			throw new ArgumentNullException(nameof(node), $"Type {type.FullName} declared as Node for FileItem {item.Item.FullName}");

		return node;
	}

	private BaseInputNode Node(AggregateItem item, HashSet<FileItem> exclusions)
	{
		// The item's own name is used only when its type is None and the name is non-null;
		// otherwise "scan.tiff" becomes "scan".
		var name = item switch { { Type: AggregateMediaType.None, Name: { } n } => n, _ => Path.GetFileNameWithoutExtension(item.Source.FullName) };

		return new FileInputNode(item.Source.FullName, StringLocalizer, Messenger, null, null)
		{
			Name		 = name,
			AggregateInfo = new(item.Type, item.Files)
		};
	}

	private FileGroupInputNode? Node(DirectoryItem item, HashSet<FileItem> exclusions)
	{
		if (item.Children.Count is 0)
			return null;

		var node = new FileGroupInputNode(item.Name, item.Name);

		// Children are converted recursively, null results are dropped by OfType, and the rest are
		// sorted naturally.
		node.Children.AddRange(item.Children.Select(x => Node(x, exclusions)).OfType<BaseInputNode>().OrderBy(x => x, new WindowsNaturalInputNodeComparer()));

		return node;
	}

	private static async Task<DirectoryInfo?> TryExtractZip(FileInfo file, CancellationToken cancellationToken)
	{
		var dialogService			= Locator.GetRequiredService<IDialogService>();
		var viewModel				= Locator.GetRequiredService<ExtractZipViewModel>();
		var extractZipJob			= Locator.GetRequiredService<Func<CancellationManager, ExtractZipJob>>();
		var zipArchiveServiceFactory = Locator.GetRequiredService<Func<IZipArchiveService>>();
		var cancellationManager		= new CancellationManager();

		// Ties the caller's token to the manager that the extraction job is built from.
		cancellationManager.GetNextToken(null, cancellationToken, null);

		var progress = extractZipJob(cancellationManager);

		try
		{
			if (file.DirectoryName is null)
				return null;

			progress.State = ProgressState.Processing;

			viewModel.SourceFile   = file.Name;
			// Defaults to a folder beside the archive named after it, so "docs.zip" gives "docs";
			// the dialog may change it.
			viewModel.OutputFolder = Path.Combine(file.DirectoryName, Path.GetFileNameWithoutExtension(file.Name));

			var result = await dialogService.ShowDialog(viewModel).ConfigureAwait(false);

			if (result is false)
			{
				progress.State = ProgressState.Cancelled;

				return null;
			}

			var outputFolder = viewModel.OutputFolder;

			Directory.CreateDirectory(outputFolder);

			using var zipArchiveService = zipArchiveServiceFactory();

			foreach (var entry in zipArchiveService.ListEntries(file.FullName).Where(m => !m.IsDirectory))
			{
				// Entries whose target file already exists are skipped unless overwriting was
				// chosen.
				if (viewModel.OverwriteExistingFiles is false && File.Exists(Path.Combine(outputFolder, entry.Key)))
					continue;

				zipArchiveService.WriteToDirectory(entry, outputFolder);
			}

			progress.State = ProgressState.Success;

			return new(outputFolder);
		}
		catch (Exception)
		{
			// The job is marked as failed before the exception is rethrown to the caller.
			progress.State = ProgressState.Failure;

			throw;
		}
	}

	internal static async Task<AggregatorItemBase?> ExtractZip(FileInfo file, IFileAggregator aggregator, IZipArchiveService zipArchiveService, CancellationToken cancellationToken)
	{
		var tempDirectory = await TryExtractZip(file, cancellationToken);

		if (tempDirectory is null)
			return null;

		var extracted = new HashSet<string>(zipArchiveService.ListExtracted(file, tempDirectory));

		// Only paths that the archive service reports as extracted pass the predicate, so other
		// files already in the folder are ignored.
		var aggregate = await aggregator.AggregateFiles([tempDirectory.FullName], extracted.Contains, cancellationToken).ConfigureAwait(false);
		// A lone top-level directory is unwrapped so its children sit directly under the item
		// named after the archive.
		var dir	   = new DirectoryItem(tempDirectory, file.Name)
		{
			Children = aggregate.Items switch
					   {
						   [DirectoryItem { Children: var children }] => children,
						   { } items => items
					   }
		};

		return dir;
	}
}

/*
 * Extends the format preprocessor by asking the user, through dialogs, where converted files
 * should go. GetOutputDirectory shows a per-file dialog and returns the chosen folder plus its
 * apply-to-all flag. PreProcessFileOption handles the H264 option: it asks once for a folder,
 * converts the node's file or every file in a group, then lists the files that failed in a second
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.NodeData;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Dialogs.Preprocessing;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Utilities;

/// <summary>
/// A variation on <see cref="FormatPreprocessor"/> that interacts
/// with the user to determine where to store/preprocess files.
/// </summary>
public class FormatDialogPreprocessor : FormatPreprocessor, IPreProcessFileService
{
	/// <summary>
	/// Set only in the constructor, which rejects nulls, so members use them without checks.
	/// </summary>
	IDialogService DialogService { get; }
	IServiceProvider Provider { get; }
	IMessenger Messenger { get; }
	ITranscoder Transcoder { get; }
	IDispatcher Dispatcher { get; }

	public FormatDialogPreprocessor(
		IDialogService dialogService,
		IServiceProvider provider,
        ITempFileManager tempFileManager,
		IMessenger messenger,
        ITranscoder transcoder,
		IDispatcher dispatcher
		) : base(tempFileManager)
	{
        // The base constructor runs first, so a null dependency throws here only after the base
        // constructor has received the temp file manager.
        DialogService = dialogService ?? throw new ArgumentNullException();
        Provider = provider ?? throw new ArgumentNullException();
		Messenger = messenger ?? throw new ArgumentNullException();
		Transcoder = transcoder ?? throw new ArgumentNullException();
		Dispatcher = dispatcher ?? throw new ArgumentNullException();
	}

	public override async Task<PreProcessResult> GetOutputDirectory(FileInputNodeData fileNode, ITranscodeFormat format)
	{
        // ActivatorUtilities fills the view model's constructor from Provider, so each call gets a
        // fresh dialog state.
        var viewModel = ActivatorUtilities.CreateInstance<PreProcessFileViewModel>(Provider);
        viewModel.Transcoder = format;
        viewModel.Source = format.GetInfo(fileNode);
        // The result is read only after the dialog closes, so it holds the user's final choice.
        await DialogService.ShowDialog(viewModel).ConfigureAwait(false);
		return new PreProcessResult(viewModel.SelectedOutputDirectory)
		{
			ApplyToAll = viewModel.ApplyToAll
		};
	}

	public async Task PreProcessFileOption(
	    BaseInputNode node,
	    ForceInputCodec codec,
	    CancellationToken cancellationToken)
	{
        // Only the H264 option triggers conversion; any other codec leaves the node
        // unchanged without asking for a folder.
        if (codec is not ForceInputCodec.H264)
            return;

        // A null result means the user gave no folder, so nothing is converted.
        DirectoryInfo? dir = DialogService.GetDirectoryFromUser(null);
		if (dir == null)
            return;

        // Returns true only when a format is detected and its Process call reports false; nodes
        // without file data or without a matching format count as not failed.
        async ValueTask<bool> FailsToProcess(FileInputNode fin)
        {
            if (fin.GetData() is not FileInputNodeData data)
                return false;
            ITranscodeFormat? format = Transcoder.Detect(data, out _);
            if (format == null)
                return false;
            return !await format.Process(data, dir, cancellationToken).ConfigureAwait(false);
        }

        //Collect all video files for the setting, and preprocess those.
        IEnumerable<FileInputNode> candidates = node switch
        {
            FileInputNode fileNode => new[] { fileNode },
            FileGroupInputNode groupNode => groupNode.Files(true).OfType<FileInputNode>(),
            _ => Array.Empty<FileInputNode>()
        };
        // WhereAwait converts the files one at a time, in order, and keeps only those that failed
        // and have a path.
        List<FileInputNode> files = await candidates.ToAsyncEnumerable()
            .WhereAwait(FailsToProcess, cancellationToken)
            .Where((FileInputNode x) => !(x.FilePath == null))
            .ToListAsync(cancellationToken)
            .ConfigureAwait(false);
		if (files.Count == 0)
            return;
        List<DvrFileInfo> infos = new List<DvrFileInfo>();
        // Detection runs again here only to get each failed file's info; files with no detected
        // info are left out of the list.
        Parallel.ForEach(files, (file, _) =>
        {
            if (file.GetData() is not FileInputNodeData data)
                return;
            Transcoder.Detect(data, out DvrFileInfo? info);
            if (info != null)
            {
                // The lock is needed because List is not thread-safe and the loop body runs
                // concurrently; as a result, the order of infos can differ from files.
                lock (infos)
                    infos.Add(info);
            }
        });
        PreprocessFailedViewModel viewModel = new PreprocessFailedViewModel(Messenger, Dispatcher)
        {
            Files = infos
        };
        await DialogService.ShowDialog(viewModel).ConfigureAwait(false);
    }
}

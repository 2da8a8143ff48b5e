/*
 * Loads a selected input node into the playback view model. It resolves a marker to its stream
 * node, fetches file info through the index service and broadcasts the change. It then checks that
 * the file exists, loads metadata, and starts index loading in the background. LoadNodeFile sets
 * the shared state (CurrentFileNode, CurrentFile, MetadataViewModel, IndexLoaded,
 * MetaDataOnlyFile), and LoadIndexAsync completes it by setting IndexLoaded when index work ends.
 * Loads and index work draw tokens from separate cancellation managers. StepFrame pauses video
 * before a throttled single-frame step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.IO;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase :
    ObservableRecipient,
    IHandleKeyPress
{
    /// <summary>
    /// Returns true when the node is already loaded or loading finishes. Returns false for a
    /// missing file, a too-long path, an IO error, cancellation or disposal. A node in edit state
    /// is only logged, not rejected.
    /// </summary>
    public async Task<bool> LoadNodeFile(BaseInputNode node, CancellationToken token = default, bool waitForIndex = false)
    {
        ArgumentNullException.ThrowIfNull(node);

        if (node.State == InputNodeState.Edit)
        {
            Logger.LogWarning("Attempt to play node with edit steet visible: {NodeName}", node.Name);
        }

        // Requires CurrentFile as well, so a node whose earlier load produced no file info is
        // loaded again.
        if (node == CurrentFileNode && CurrentFile is not null)
        {
            return true;
        }

        // Runs before the try block, so an exception here propagates and IsLoading is left
        // untouched.
        await ClearPlayerAsync().ConfigureAwait(false);

        IsLoading = true;

        try
        {
            //stop checking previous search..
            IndexCancellationManager.Cancel();

            //Setup (new) cancellation token source for file loading in this viewmodel and pass to downstream service
            using CancellationTokenSource linkedTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(token, LoadCancelManager.GetNextToken());
            // Cancels if either the caller's token or the load manager's token is cancelled. The
            // source is disposed when the try block exits, so the background index task must not
            // rely on it.
            token = linkedTokenSource.Token;

            if (node is MarkerInputNode marker)
            {
                // Falls back to the marker itself when no stream node is found.
                node = FileList.GetStreamInputNodeFromMarkerInputNode(marker) ?? (BaseInputNode)marker;
            }

            // Set before file info is fetched, so it stays set even if that call throws.
            CurrentFileNode = node;
            CancelFrameStep();
            VideoFileInfo? file = await IndexService.GetFileInfo(node, FileList, FileLoader, token).ConfigureAwait(false);

            CurrentFile = file;
            // Sent even when file is null, so listeners also see the cleared state.
            Messenger.Send(new InterrogatedFileChangedMessage(file, CurrentFileNode));

            // Only runs when a path is present; a null file or a null path skips the existence
            // check.
            if (file?.SourceFilePath is { } filePath && !File.Exists(filePath))
            {
                Logger.LogError("Non existent file {FileName} in directory {Directory}", Path.GetFileName(filePath), Path.GetDirectoryName(filePath));
                // show dialog
                string? message = StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_CannotInterrogateFile_Message_Text, Path.GetFileName(filePath), Path.GetDirectoryName(filePath) ?? "");
                await DialogService.ShowMessageAsync(StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_CannotInterrogateFile_Title_Text), message).ConfigureAwait(false);
                // clear player
                await ClearPlayerAsync().ConfigureAwait(false);

                return false;
            }

            // File hashes are not awaited here; index-dependent items are refreshed later in
            // LoadIndexAsync.
            MetadataViewModel = await MetadataLoader.LoadFileMetadata(new MetadataRequest(file, node)
            {
                WaitForFileHashes = false
            });

            // Reset before index work starts, so observers see the load as pending.
            IndexLoaded = false;

            if (file?.Index is { } index)
            {
                //now load hashes
                Task task = LoadIndexAsync(file, index, MetadataViewModel);

                if (waitForIndex)
                {
                    // Waits at most five seconds. If the token is cancelled, the delay task ends
                    // cancelled and WhenAny returns without throwing.
                    await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(5), token)).ConfigureAwait(false);
                }
            }
            else
            {
                IndexLoaded = true;
            }

            MetaDataOnlyFile = file is null;
        }
        catch (PathTooLongException ex)
        {
            Logger.LogWarning(ex, "Ignore (probably) windows limitations of MAX_PATH");
            // show dialog and quit interrogation
            await DialogService
                .ShowMessageAsync(StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_CannotInterrogateFile_Title_Text), StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_FilePathTooLong_Text, node.Name)).ConfigureAwait(false);
            return false;
        }
        catch (IOException ex)
        {
            Logger.LogWarning(ex, "Ignore IOException: Probably process still running in (other) player?");
            // show dialog and quit interrogation
            await DialogService
                .ShowMessageAsync(StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_CannotInterrogateFile_Title_Text), StringLocalizer.GetString(LocalizationKey.InterrogateTab_ErrorDialog_FileIsInUse_Message_Text)).ConfigureAwait(false);
            return false;
        }
        catch (OperationCanceledException)
        {
            return false;
        }
        catch (ObjectDisposedException)
        {
            return false;
        }
        finally
        {
            // Runs on every exit, including the early false return for a missing file.
            IsLoading = false;
        }

        return true;
    }

    private protected async Task LoadIndexAsync(VideoFileInfo currentFile, IIndex index, FfmpegMetadataViewModel metadataViewModel)
    {
        try
        {
            // Taken from the index manager rather than the load token, so index loading outlives
            // this load call. It is cancelled when the next LoadNodeFile call cancels that
            // manager.
            CancellationToken token = IndexCancellationManager.GetNextToken();

            // first try to load the index from file directly so hashes are loaded sooner
            if (index is not null)
            {
                await IndexMemoryManager.LoadAsync(index, token).ConfigureAwait(false);
            }

            await currentFile.LoadIndexAsync(token).ConfigureAwait(false);
            await metadataViewModel.UpdateIndexDependentMetadataItems();

            IndexLoaded = true;
        }
        catch (OperationCanceledException)
        {
            // Expected when file was unloaded before index completed
        }
        catch (Exception ex)
        {
            Logger.LogInformation(ex, "Load index Cancelled ");
        }
        finally
        {
            // Set on success, cancellation and error alike, so IndexLoaded means the attempt
            // ended, not that it succeeded.
            IndexLoaded = true;
        }
    }

    public async Task StepFrame(bool forward = true, bool? fromHotKey = null)
    {
        if (fromHotKey is not null)
        {
            // Telemetry is recorded only when the caller states whether a hotkey triggered the
            // step.
            _Telemetry.TrackEvent("PlaybackViewModelBase.StepFrame", new Dictionary<string, string> { { "FromHotkey", fromHotKey.ToString()! } });
        }
        // Audio-only playback skips both the pause and the step.
        if (!VideoPlayerViewModel.IsAudioOnly)
        {
            await VideoPlayerViewModel.Pause().ConfigureAwait(false);

            await ThrottleAsync(forward ? FrameStepAsync : PreviousFrameImplementation).ConfigureAwait(false);
        }
    }
}

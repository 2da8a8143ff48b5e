/*
 * Creates file groups for the file list in two ways. One asks for a name and adds an empty group.
 * The other runs an input selection dialog and turns its result into loose files, aggregated
 * folder groups, an image sequence group or an empty named group. Nodes reach a group through
 * AddFilesToFileGroup, which registers the group if it is absent, sorts the nodes by name and
 * attaches them, then sends them to the file loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Workflows;

namespace INPUT.ViewModels.FileList
{
    public partial class FileListViewModel : ObservableRecipient,
       IFileList,
       IRecipient<ItemsReorderedMessage>,
       IRecipient<SendOutputToInputFileGroupMessage>,
       IRecipient<RequestInterrogateMessage>,
       IRecipient<AddFileMessage>,
       IRecipient<AddNodeMessage>,
       IRecipient<NodeExpandedMessage>,
       IRecipient<ProjectLoadedMessage>,
       IRecipient<InterrogateStateChangedMessage>,
       IRecipient<NodeSettingsUpdated>,
       IRecipient<RemoveSelectedItemsMessage>,
       IRecipient<FileListPathsDropped>,
       IRecipient<ExportSelectedItemsMessage>,
       IRecipient<ExportImageSequenceMessage>,
       IRecipient<UpdateWithLoadedFramesMessage>,
       IRecipient<RemoveNodeMessage>,
       IRecipient<RequestInterrogateParentMessage>,
       IRecipient<UnselectNodesMessage>,
       IRecipient<SelectNodesMessage>,
       IRecipient<AddRemoteFileNodesToFileListMessage>,
       IRecipient<ReplaceRemoteFileNodesMessage>,
       IRecipient<UploadSelectedItemsMessage>,
       IRecipient<SearchFilterChangedMessage>
    {
        #region Private Methods

        private async Task OnNewFileGroupReceived()
        {

            // The returned text becomes the new group's name.
            var input = await this._DialogService.GetStringInputAsync(this._StringLocalizer.GetString(LocalizationKey.FileList_NewFolderName_Title_Text),
                this._StringLocalizer.GetString(LocalizationKey.FileList_NewFolderName_Prompt_Text));

            // A null or empty reply creates no group and sends no change message.
            if (!string.IsNullOrEmpty(input)) {
                this.CreateNewFileGroup(input);
                this.Messenger.Send<ProjectItemChangedMessage>(new ProjectItemChangedMessage( ));
            }
        }

        /// <summary>
        /// The generated command is enabled only while CanAddGroup allows it.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAddGroup))]
        private async Task OnNewImageSequenceReceived()
        {

			// When IsLiveCleared returns true, the command ends before any dialog opens.
			if (await this.IsLiveCleared().ConfigureAwait(false)) {
				return;
			}

			var dialog = new InputSelectionViewModel(this._DialogService, this._FeatureToggle, this._StringLocalizer, this.Messenger, this._Dispatcher);

            var result = await this._DialogService.ShowDialog(dialog).ConfigureAwait(false);

            // A cancelled dialog, or one that loaded a project, leaves the list unchanged.
            if (!result || dialog.IsProjectLoaded) {
                return;
            }

            // The branches are checked in order: chosen files win over a directory, a directory
            // wins over a pattern, and with none of these an empty group is created.
            if (dialog.Files is { Count: > 0 }) {
                await this.AddFilePaths(null, 0, dialog.Files.Select(x => x.FullName).ToArray()).ConfigureAwait(false);
            } else if (dialog.Directory is not null) {
                // AddFilePaths skips folders; the aggregator reads the folder's files into groups.
                var aggregated = await this._FileAggregator.AggregateFiles([dialog.Directory.FullName], CancellationToken.None).ConfigureAwait(false);
                this.AddGroups(await this._AggregatorConverter.ToGroups(aggregated).ToListAsync().ConfigureAwait(false));
            } else if (!string.IsNullOrWhiteSpace(dialog.ImageSequencePattern)) {
                // The group exists before its node is configured, so the node has a group to be
                // added to once the settings dialog closes.
                var newFileGroup = this.CreateNewFileGroup(dialog.FileGroupName);
                // The frame rate is set to 30 before the settings dialog opens, so the dialog
                // shows 30 as the starting value.
                var imageNode = new ImageSequenceInputNode(dialog.ImageSequencePattern, null) {
                    InputFrameRate = 30
                };

                await imageNode.ShowSettingsCommand.ExecuteAsync(NodeSettingsTab.General).ConfigureAwait(false);

                await this.AddFilesToFileGroup([imageNode], newFileGroup).ConfigureAwait(false);
            } else {
                _ = this.CreateNewFileGroup(dialog.FileGroupName);
            }

            // Runs after every branch, but not after a cancelled dialog, a loaded project or an
            // early return from IsLiveCleared.
            this.OnListStateChange(true);
        }

        private async Task AddFilesToFileGroup(IEnumerable<BaseFileInputNode> inputNodes, string groupName)
        {
            // The first group whose name equals groupName is reused; with no match, a new group
            // with that name is created.
            var fileGroup = this.FileGroups.FirstOrDefault(x => Equals(groupName, x.Name)) ?? this.CreateNewFileGroup(groupName);

            await this.AddFilesToFileGroup(inputNodes, fileGroup).ConfigureAwait(false);
        }

        public async Task AddFilesToFileGroup(IEnumerable<BaseFileInputNode> inputNodes, FileGroupInputNode fileGroup)
        {

            // The group is added only if it is absent, so passing the same group twice does not
            // list it twice.
            if (!this.FileGroups.Contains(fileGroup)) {
                this.FileGroups.Add(fileGroup);
            }

            // Natural ordering puts "img2" before "img10". Building an array enumerates the input
            // once, so the filter and the loader see the same order.
            BaseFileInputNode[] nodes = [.. inputNodes.OrderBy(item => item.Name, new NaturalStringComparer( ))];

            // A node is attached if its aggregate media type is not None or its path is not a
            // directory, so a bare folder without media info is left out.
            fileGroup.Children.AddRange(nodes.Where(x => x is { AggregateInfo.MediaType: not AggregateMediaType.None } || !PathHelper.IsDirectory(x.FilePath)));
            // The loader gets every sorted node, including any that the filter above kept out of
            // the group.
            await this.SendNewFilesToFileLoader(nodes);
        }

        #endregion
    }
}

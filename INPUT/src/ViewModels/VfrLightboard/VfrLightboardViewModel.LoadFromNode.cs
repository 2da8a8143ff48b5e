/*
 * Loads a node's video data into the lightboard view model. LoadFromNode raises IsLoading, resets
 * the tool and progress, takes a fresh cancellation token, and awaits the node-data overload,
 * which reads the video info and then sets the initial crop and first frame. Entry points choose
 * the node, and creating a project asks for confirmation before replacing a loaded node.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Text.Json;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Extensions;
using INPUT.Lib;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Properties;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Nodes;
using MahApps.Metro.Controls.Dialogs;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace INPUT.ViewModels.VfrLightboard;

public partial class VfrLightboardViewModel : NodeOperationViewModelBase, INotifyDataErrorInfo
{

    private async Task LoadFromNode(IInputNode node)
    {
        IsLoading = true;
        // The next token from the manager goes to the whole load chain below.
        var token = _LoadCancellationManager.GetNextToken();

        try
        {
            LoadingProgress.Value = 0;

            // 重置数据, 避免旧数据影响
            ResetVfrTool();

            await LoadFromNode(node, token).ConfigureAwait(false);
        }
        finally
        {
            // Runs on success, exception or cancellation, so IsLoading is never left set.
            IsLoading = false;
        }
    }

    private async Task<VideoFileInfo?> LoadFromNode(IInputNodeData nodeData, CancellationToken token)
    {
        var videoFileInfo = await LoadNodeData(nodeData, token).ConfigureAwait(false);
        // A null result means there is nothing to preview, so crop and frame setup is skipped.
        if (videoFileInfo is null)
        {
            return null;
        }

        // 重新加载第一帧预览图
        var loadResult = await SetInitialCropAndFrame(videoFileInfo, token).ConfigureAwait(false);
        if (!loadResult)
        {
            // The video info is still returned after a failed preview, so a non-null result does
            // not prove the first frame loaded.
            await OnLoadFailed(token).ConfigureAwait(false);
        }

        return videoFileInfo;
    }

    private async Task CreateOrLoadSingleDocumentToCollection(IInputNode? node = null)
    {
        // 重置数据, 避免旧数据影响
        ResetVfrTool();

        var selectedNode = node ?? _FileList.GetSelectedNodes().FirstOrDefault();
        // Group nodes and an empty selection fall through to the message dialog below.
        if (selectedNode is not FileGroupInputNode && selectedNode != null)
        {
            Logger.Info(message: $"~VfrVm~loadFormNode");
            await LoadFromNode(selectedNode).ConfigureAwait(false);

            Logger.Info(message: $"~VfrVm~XX");
            return;
        }

        await _DialogService.ShowMessageAsync(title: _StringLocalizer.GetString(key: LocalizationKey.Vfr_LoadFile_Dialog_Title_Text), message: _StringLocalizer.GetString(key: LocalizationKey.Vfr_LoadFile_Dialog_Message_Text));
    }

    private async Task CreateNewProject(IInputNode? node)
    {
        if (node == null)
        {
            return;
        }

        // The user is only asked when a node is already loaded, and any answer other than
        // affirmative keeps it.
        if (InputNode != null)
        {
            var dialogResult = await ShowNewProjectWarning().ConfigureAwait(false);
            if (dialogResult != MessageDialogResult.Affirmative)
            {
                return;
            }
        }

        await LoadFromNode(node).ConfigureAwait(false);
    }

}

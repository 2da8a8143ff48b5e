using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// A view model that represents a file to be uploaded.
/// </summary>
public partial class UploadItemViewModel : ObservableObject
{
    /// <summary>
    /// The file node this item is associated with.
    /// </summary>
    public BaseFileInputNode FileNode { get; }

    /// <summary>
    /// The display name of the file.
    /// </summary>
    public string Name => FileNode.Name;

    /// <summary>
    /// Indicates whether the file is selected for upload.
    /// </summary>
    [ObservableProperty]
    private bool _IsSelected = true;

    /// <summary>
    /// The size of the file in bytes.
    /// </summary>
    public long? Size { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="UploadItemViewModel"/> class.
    /// </summary>
    /// <param name="fileNode">The file node to wrap.</param>
    public UploadItemViewModel(BaseFileInputNode fileNode)
    {
        FileNode = fileNode;
        // With no original path there is nothing to measure, so Size stays null.
        if (fileNode.OriginalFilePath is null)
            return;

        var fileInfo = new FileInfo(fileNode.OriginalFilePath);
        // Size is read once here and never refreshed, so it stays null when the file is missing
        // and does not follow later changes on disk. FileInfo.Length would throw for a missing
        // file, hence the Exists check.
        if (fileInfo.Exists) Size = fileInfo.Length;
    }
}

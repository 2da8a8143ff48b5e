using System.IO;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// Makes the file list's node for a path.
/// </summary>
internal static class NodeFactory
{
    /// <summary>
    /// A file node for a file path; null for a folder or a path that does not exist.
    /// </summary>
    public static BaseFileInputNode? CreateNodeFromPath(string path)
    {
        if (PathHelper.IsDirectory(path) || !File.Exists(path))
        {
            return null;
        }

        return new FileInputNode(path, Locator.GetRequiredService<Properties.ILocalizer>(), Locator.GetRequiredService<IMessenger>());
    }
}

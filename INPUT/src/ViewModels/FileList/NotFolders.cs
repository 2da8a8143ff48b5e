using System.Collections;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// The paths of a list that are not folders.
/// </summary>
internal static class NotFoldersEnumerable
{
    public static IEnumerable<string> From(ReadOnlyMemory<string> paths)
    {
        for (var i = 0; i < paths.Length; i++)
        {
            var path = paths.Span[i];
            if (!PathHelper.IsDirectory(path))
            {
                yield return path;
            }
        }
    }
}

/// <summary>
/// The file nodes of a list whose path is not a folder.
/// </summary>
internal sealed class NotFoldersEnumerator<T>(IEnumerable<T> nodes) : IEnumerable<T> where T : BaseFileInputNode
{
    public IEnumerator<T> GetEnumerator() => nodes.Where(x => !PathHelper.IsDirectory(x.FilePath)).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

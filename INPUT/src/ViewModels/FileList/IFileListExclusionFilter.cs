/*
 * Decides, for each file, whether it is accepted into the file list.
 */
using System.IO;
namespace INPUT.ViewModels.FileList;

public interface IFileListExclusionFilter
{
    bool Accept(FileInfo file);
}

/*
 * Contract for writing a project package to a destination path, shaped by a selection and a type
 * choice, returning a FileSystemInfo that may be a file or a directory.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Projects;
using INPUT.ViewModels.CourtProject;

namespace INPUT.Services.CourtPackage;

public interface IPackagerService
{
    Task<FileSystemInfo> GenerateProjectPackageAsync(ProjectViewModel project, string destinationFilePath, CountProjectSelection selectType, CountProjectType extractType, CancellationToken token);
}

/*
 * Saves projects, optionally as an autosave, saves court projects, and loads a project file; both
 * save methods return a bool.
 */
using System.IO;
using System.Threading.Tasks;
using INPUT.Projects;

namespace INPUT.Interfaces;

public interface IProjectManager
{
    Task<bool> SaveProjectAsync(ProjectViewModel project, string path, bool isAutoSave = false);
    Task<bool> SaveCourtProjectAsync(ProjectViewModel project, string path);
    Task<LoadProjectResult> LoadProjectAsync(FileInfo path);
}

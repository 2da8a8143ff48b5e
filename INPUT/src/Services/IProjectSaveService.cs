/*
 * Contract for auto-saving a project and for saving it with an optional path and auto-save flag,
 * returning a bool.
 */
using System.Threading.Tasks;
using INPUT.Projects;

namespace INPUT.Services;

public interface IProjectSaveService
{
    Task AutoSave(ProjectViewModel currentProject);

    Task<bool> SaveProject(ProjectViewModel currentProject, string? savePath = null, bool isAutoSave = false);
}

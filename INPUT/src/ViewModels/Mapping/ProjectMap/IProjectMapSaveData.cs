/*
 * Reads a project map's state into a save-data object and restores the map from one.
 */
namespace INPUT.ViewModels.Mapping.ProjectMap;

public interface IProjectMapSaveData
{
    ProjectMapSaveData GetProjectMapSaveData();
    void SetProjectMapSaveData(ProjectMapSaveData saveData);
}

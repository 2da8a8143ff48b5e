/*
 * Saves lightboard data and loads it back from a file; the load result is nullable.
 */
using System.IO;

namespace INPUT.ViewModels.VfrLightboard;

public interface ILightboardProjectService
{
    public Task SaveAsync(LightboardSaveData data);

    public Task<LightboardSaveData?> LoadAsync(FileInfo fileToLoad);
}

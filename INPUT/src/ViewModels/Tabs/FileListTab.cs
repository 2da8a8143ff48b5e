/*
 * Tabs of the file list panel, plus None.
 */
namespace INPUT.ViewModels.Tabs;

public enum FileListTab
{
    None, FileList, CaseList, Playlists, MapLayers
}

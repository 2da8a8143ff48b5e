/*
 * Pairs an input file node with an optional manufacturer name. Unknown creates a new instance with
 * both values null on each access.
 */
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Indexing;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.FileList;

[ObservableObject]
public partial record class DvrFileInfo(FileInputNodeData File, string? Manufacturer) {
    public static DvrFileInfo Unknown => new(null!, null!);
}

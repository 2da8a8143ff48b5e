/*
 * A positional record with a single boolean; two instances holding the same flag compare equal.
 */
namespace INPUT.ViewModels.FileList;

public record FileListSelectionChanged(bool HasSelection);

/*
 * Supplies a temp directory path. Root wraps a new DirectoryInfo around that path on each access.
 */
namespace INPUT.Lib.FileList;
public interface ITempFileManager {
    public DirectoryInfo Root => new(GetTempDirectory());

    string GetTempDirectory();
}

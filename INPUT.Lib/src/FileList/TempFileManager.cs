/*
 * Resolves the scratch directory and creates it if needed. It uses the configured working
 * directory, or the system temp path when that setting is null or empty, and appends Scratch_Disk
 * unless the path already ends with it.
 */
using Microsoft.Extensions.Options;

namespace INPUT.Lib.FileList;
public class TempFileManager : ITempFileManager {
    private const string TempPathSuffix = "Scratch_Disk";
    private readonly IOptionsMonitor<LocalStorage> _Settings;

    public TempFileManager(IOptionsMonitor<LocalStorage> settings) {
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
    }

    public string GetTempDirectory() {
        // The sequence is lazy, and CurrentValue is read on each call, so changes to the setting
        // take effect on the next call.
        var path = GetTempPath().First(x => !string.IsNullOrEmpty(x));

        // The check ignores case. For example, "work" becomes "work/Scratch_Disk", while
        // "work/scratch_disk" is left as it is.
        if (!path.EndsWith(TempPathSuffix, StringComparison.OrdinalIgnoreCase)) {
            path = Path.Combine(path, TempPathSuffix);
        }

        Directory.CreateDirectory(path);

        return path;
    }

    private IEnumerable<string> GetTempPath() {
        yield return _Settings.CurrentValue.WorkingDirectory;
        yield return Path.GetTempPath();
    }
}

/*
 * Chooses where transcode output goes. Each request gets a new directory from NewRandomDirectory
 * under the temp manager's directory, and ApplyToAll is off by default.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;

namespace INPUT.Lib.FileList;

public record class PreProcessResult(DirectoryInfo OutputDirectory) {
    public bool ApplyToAll { get; init; } = false;
}

public class FormatPreprocessor : IPreprocessor {
    public FormatPreprocessor(ITempFileManager tempFileManager) {
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
    }

    /// <summary>
    /// Ignores fileNode and format. The returned task is already complete.
    /// </summary>
    public virtual Task<PreProcessResult> GetOutputDirectory(FileInputNodeData fileNode, ITranscodeFormat format) {
        var dir = new DirectoryInfo(_TempFileManager.GetTempDirectory());
        return Task.FromResult(new PreProcessResult(dir.NewRandomDirectory()));
    }

    private readonly ITempFileManager _TempFileManager;
}

/*
 * Stores index frames and metadata in a protobuf file under an "Indexes" folder of the temp
 * directory, reads them back as per-stream batches, and deletes the file on dispose. Both
 * constructors pick a random path with an "idx" extension, and the stream constructor fills that
 * file straight away. SaveFrames overwrites the file and replaces the held metadata, while
 * LoadFrames opens the same path, so it fails if nothing has been written yet.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using ProtoBuf.Meta;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using INPUT.Lib.Models.Framing;
using static System.IO.File;
using Stream = System.IO.Stream;

namespace INPUT.Lib.Indexing;

internal class FileIndexLoader : Disposable, IIndexLoader, IIndexFrameSource, IIndexWriter
{
    private const string IndexesDirectoryName = "Indexes";

    private readonly string _IndexFilePath;

    private ILogger Logger { get; }

    public bool HasIndexFile
    {
        get
        {
            return File.Exists(_IndexFilePath);
        }
    }

    private readonly List<IndexMetadata> _Metadata = new List<IndexMetadata>();

    public FileIndexLoader(IEnumerable<IndexMetadata> metadata, ITempFileManager tempFileManager, ILogger logger)
    {
        ArgumentNullException.ThrowIfNull(metadata);
        ArgumentNullException.ThrowIfNull(tempFileManager);

        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        _Metadata.AddRange(metadata);
        
        var indexesDirectory = new DirectoryInfo(Path.Combine(tempFileManager.GetTempDirectory(),
            IndexesDirectoryName));

        indexesDirectory.Create();

        // The extension is changed after the random name is chosen, so HasIndexFile shows whether
        // anything has been written at this path yet.
        _IndexFilePath = Path.ChangeExtension(indexesDirectory.NewRandomFile().FullName, "idx");
    }

    public FileIndexLoader(
        Stream sourceStream,
        IEnumerable<IndexMetadata> metadata,
        ITempFileManager tempFileManager,
        ILogger<FileIndexLoader> logger)
     : this(metadata, tempFileManager, logger)
    {
        ArgumentNullException.ThrowIfNull(sourceStream);

        // FileMode.Create truncates an existing file, and the copy starts at the source stream's
        // current position.
        using var destinationStream = Open(_IndexFilePath, FileMode.Create);
        sourceStream.CopyTo(destinationStream);
    }

    public async IAsyncEnumerable<IndexFrameSet> LoadFrames([EnumeratorCancellation]CancellationToken token)
    {
        using var stream = File.OpenRead(_IndexFilePath);

        // Set before deserializing, as SaveFrames does before serializing, so DateTime kinds
        // round-trip.
        RuntimeTypeModel.Default.IncludeDateTimeKind = true;
        var indexData = (IndexData?)RuntimeTypeModel.Default.Deserialize(stream, null, typeof(IndexData));

        if (indexData?.Frames != null)
        {
            // Null frames are dropped and the rest are grouped by StreamIndex. Each group is
            // yielded in batches of up to 1000, so 2500 frames of stream 0 give batches of 1000,
            // 1000 and 500.
            IEnumerable<IGrouping<int, Frame>> framesByStream = 
                indexData.Frames.Where(x => x is not null)
                    .GroupBy(x => x.StreamIndex);

            foreach (var frames in framesByStream)
            {
                var cancellableFrames = frames.Batch(1000).ToAsyncEnumerable().ConfigureAwait(false);

                await foreach (var batch in cancellableFrames)
                {
                    token.ThrowIfCancellationRequested();

                    yield return new IndexFrameSet(frames.Key, batch);
                }
            }
        }

        // Cancellation is still observed when the file held no frames.
        token.ThrowIfCancellationRequested();
    }

    public Task SaveFrames(IEnumerable<Frame> frames, IEnumerable<IndexMetadata> metadata, CancellationToken token)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_IndexFilePath) ?? "");
            
            using var stream = Create(_IndexFilePath);
            
            // Metadata is replaced before serializing, so the Metadata property reflects this call
            // even if the write fails.
            _Metadata.Clear();
            _Metadata.AddRange(metadata);
            var indexData = new IndexData
            {
                Metadata = _Metadata.ToArray(),
                Frames = frames.ToArray()
            };
            
            // The inner catch logs serialization failures and the outer one logs file creation
            // failures. Neither rethrows, so the returned task always completes successfully.
            try
            {
                RuntimeTypeModel.Default.IncludeDateTimeKind = true;
                RuntimeTypeModel.Default.Serialize(stream, indexData);
            }
            catch(Exception e)
            {
                Logger.LogError(e, "Error while persisting volatile index");
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while unloading index");
        }

        return Task.CompletedTask;
    }

    public IEnumerable<IndexMetadata> Metadata
    {
        get
        {
            return _Metadata;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                // An IOException, for example from a file still held open, is ignored so that
                // disposal does not throw.
                File.Delete(_IndexFilePath);
            }
            catch (IOException)
            {
            }
        }
    }
}

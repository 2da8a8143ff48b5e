/*
 * Turns a media input into exportable metadata and can write it to disk as indented JSON. The
 * FileInfo overload wraps a file in an input node, has the file loader load it, then delegates to
 * the node-based GetMetadata. That method asks the index service for file info and collects
 * per-stream frames when an index is present and the file is in the Ace format. It fills in a
 * missing file MD5, and optionally missing stream hashes, and applies the node's original
 * date/time to stream start times. ExportMetadata runs the node path without stream hashes,
 * chooses the recorded file name and serializes the result.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.Services
{
    public class FfmpegMetadataExporter : IFfmpegMetadataExporter
    {
        /// <summary>
        /// Every dependency is required; passing null for any of them throws ArgumentNullException
        /// before the instance is usable.
        /// </summary>
        public FfmpegMetadataExporter(IIndexService indexService,
            IHashingHelper hashingHelper,
            IFileLoader fileLoader,
            ILogger<FfmpegMetadataExporter> logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            FileLoader = fileLoader ?? throw new ArgumentNullException(nameof(fileLoader));
            IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
            HashingHelper = hashingHelper ?? throw new ArgumentNullException(nameof(hashingHelper));
        }

        private ILogger Logger { get; }
        private IFileLoader FileLoader { get; }
        private IIndexService IndexService { get; }
        private IHashingHelper HashingHelper { get; }

        public async Task<ExportableFfmpegMetadata?> GetMetadata(FileInfo file,
            IProgress<ProcessingProgress> progress,
            CancellationToken token, bool includeStreamHash = true)
        {
            Guard.IsNotNull(file);
            // The node points at the file's full path and starts with empty metadata, so the
            // loader call below has to run before the node is handed on.
            var inputNode = new FileInputNodeData(new object(), file.Name,
                            ForceInputCodec.Auto, null,
                            NodeDataTypes.SameAsSource, new Metadata(),
                            file.FullName, file.FullName, InputNodeState.None, 1, string.Empty);

            await FileLoader.LoadNodeData([inputNode], null!,
                token
            ).ConfigureAwait(false);

            return await GetMetadata(inputNode, includeStreamHash, progress, token).ConfigureAwait(false);
        }
        public async Task ExportMetadata(BaseInputNodeData nodeData, string savePath, string originalFilePath,
            CancellationToken token)
        {
            ArgumentNullException.ThrowIfNull(nodeData);
            if (string.IsNullOrWhiteSpace(savePath))
            {
                throw new ArgumentException($"'{nameof(savePath)}' cannot be null or whitespace",
                    nameof(savePath));
            }
            try
            {
                // Stream hashes are skipped here (false), so an export only carries hashes that
                // were already present, plus the file-level MD5.
                var currentFile = await GetMetadata(nodeData, false, null!, token).ConfigureAwait(false);
                if (currentFile == null)
                {
                    Logger.LogWarning("Failed to create exportable metadata");
                    return;
                }

                var format = currentFile?.Format;

                // The three assignments run in order and later ones win. For example, with an
                // originalFilePath argument of a.mkv and a file node whose OriginalFilePath is
                // b.mkv, the recorded name ends up b.mkv. If none apply, the name set by
                // GetMetadata stays.
                if (format != null)
                {
                    if (!string.IsNullOrWhiteSpace(originalFilePath))
                    {
                        format.FileName = originalFilePath;
                    }
                    if (nodeData is FileInputNodeData file && file.FileInfo?.OriginalFilePath is not null)
                    {
                        format.FileName = file.FileInfo.OriginalFilePath;
                    }
                    if (nodeData is StreamInputNodeData stream &&
                        stream.FileNodeData.OriginalFilePath is not null)
                    {
                        format.FileName = stream.FileNodeData.OriginalFilePath;
                    }
                }

                // TypeNameHandling.Auto writes type names only where a value's runtime type
                // differs from its declared type.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    Formatting = Formatting.Indented,
                };
                var serializedJson = JsonConvert.SerializeObject(currentFile, settings);
                // The output name gets a suffix of an underscore plus the recorded file name
                // without extension; for example, movie.mkv yields _movie.
                File.WriteAllText(PathHelper.AppendFileName(savePath, $"_{Path.GetFileNameWithoutExtension(currentFile?.Format?.FileName)}"), serializedJson);
            }
            catch (OperationCanceledException)
            {
                // no need to alert user, they triggered cancellation
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell a failed export from a
                // successful one.
                Logger.LogError(ex, "Error exporting metadata");
            }
        }

        public async Task<ExportableFfmpegMetadata?> GetMetadata(BaseInputNodeData nodeData, bool includeStreamHash,
            IProgress<ProcessingProgress> progress, CancellationToken token)
        {
            // Null is returned when the index service yields no file info or no metadata.
            var currentFile = await IndexService.GetFileInfo(nodeData!, progress, token).ConfigureAwait(false);
            if (currentFile == null || currentFile?.Metadata == null)
            {
                return null;
            }
            var framesByStream = new Dictionary<int, IEnumerable<ExportableFrame>>();
            // A missing stream list gives no indexes, so no frames are collected.
            var streamIndexes = currentFile.Metadata.Streams?.Select(x => x.Index) ?? [];
            // The source file path is the default both for the recorded file name and for the file
            // MD5 computed below.
            string originalFilePath = currentFile.SourceFilePath;
            if (currentFile.Index is IIndex index && currentFile.IsAceFormat)
            {
                foreach (var streamIndex in streamIndexes)
                {
                    // Frames are loaded inside the loop, once per stream index, before that
                    // stream's frames are read.
                    await index.LoadFramesAsync(token).ConfigureAwait(false);
                    var frames = currentFile.Index?.GetAllStreamFrames(streamIndex) ?? [];
                    var exportableFrames = frames.ToExportableFrames().ToArray();
                    // Streams without frames get no entry in the dictionary.
                    if (exportableFrames.Length > 0)
                    {
                        framesByStream.Add(streamIndex, exportableFrames);
                    }
                }
                // The original file from the Calrero frame source replaces the source path. The
                // MD5 is then computed over that file, and it becomes the recorded name.
                originalFilePath = ((CalreroIndexFrameSource)index.FrameSource).Result.OriginalFile;
            }
            // The file hash is only computed when the metadata lacks one, and it is written back
            // onto the fetched metadata.
            if (string.IsNullOrWhiteSpace(currentFile.Metadata.Md5Hash))
            {
                currentFile.Metadata.Md5Hash = await new FileInfo(originalFilePath)
                    .ComputeMD5HashAsync(progress, token).ConfigureAwait(false);
            }
            var exportableMetadata = new ExportableFfmpegMetadata(currentFile.Metadata, framesByStream);
            if (exportableMetadata.Format is ExportableFormat format)
            {
                format.FileName = originalFilePath;
            }
            if (nodeData.OriginalDateTime is DateTime originalDateTime)
            {
                exportableMetadata.Streams?.ForEach(stream => stream.SetStartTime(originalDateTime));
            }
            if (includeStreamHash)
            {
                // Only streams whose hash is blank are hashed, each one through HashingHelper with
                // its own stream index.
                foreach (var stream in (exportableMetadata.Streams ?? []))
                {
                    if (string.IsNullOrWhiteSpace(stream.Md5Hash))
                    {
                        stream.Md5Hash = await HashingHelper.CalculateStreamHash(currentFile, nodeData, stream.Index, progress, token).ConfigureAwait(false);
                    }
                }
            }
            return exportableMetadata;
        }
    }

    internal static class FrameMixins
    {
        /// <summary>
        /// Frames are converted lazily, copying only the index, timestamp and stream index; the
        /// ToArray call in GetMetadata forces the conversion.
        /// </summary>
        internal static IEnumerable<ExportableFrame> ToExportableFrames(this IEnumerable<Frame> frames)
        {
            foreach (var frame in frames)
            {
                var exportableFrame = new ExportableFrame
                {
                    Index = frame.Index,
                    Timestamp = frame.Timestamp,
                    StreamIndex = frame.StreamIndex,
                };

                yield return exportableFrame;
            }
        }
    }
}

using INPUT.Common.Utilities;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace INPUT.Lib.Tests;

/// <summary>The user formats folder's dat_m4data0202 is shared with <see cref="ParserTests"/>, so this runs alone.</summary>
[CollectionDefinition(nameof(ParserTranscodeTests), DisableParallelization = true)]
public sealed class ParserTranscodeCollection;

/// <summary>A legacy DAT file through the transcoder the app resolves (<see cref="ITranscoder"/>).</summary>
[Collection(nameof(ParserTranscodeTests))]
public sealed class ParserTranscodeTests : IDisposable
{
    private readonly DirectoryInfo _Dir = Directory.CreateTempSubdirectory("transcode");

    /// <summary>
    /// The format file is written into the shared user formats folder, so Dispose deletes it to
    /// keep later detection runs from picking it up.
    /// </summary>
    private readonly FileInfo _Format = new(Path.Combine(PathManager.FormatBuilderDirectoryPath, "dat_m4data0202.aceformat"));

    private readonly ServiceProvider _Services = new ServiceCollection().AddLogging().AddInputLib().BuildServiceProvider();

    public void Dispose()
    {
        _Services.Dispose();
        // Removing this format file keeps it out of the detection that ParserTests runs against
        // the same folder.
        _Format.Delete();
        _Dir.Delete(true);
    }

    [Fact]
    public async Task Legacy_dat_file_is_transcoded_to_h264()
    {
        // "M4DATA" then an all-intra MPEG-4 stream; each frame opens with 00 00 01 B0 and is a third of it.
        var m4v = Path.Combine(_Dir.FullName, "cam.m4v");
        // With -g 1 every frame is intra, and a flat colour at a fixed quantiser keeps the three
        // frames the same size, which the length rules below rely on.
        Exec.Ffmpeg($"-v error -y -f lavfi -i color=red:size=64x48:rate=5 -frames:v 3 -g 1 -c:v mpeg4 -qscale:v 5 -f m4v \"{m4v}\"");
        var video = File.ReadAllBytes(m4v);
        // The identifier at position 0 has to match the "M4DATA" prefix written below. The video
        // ends one frame length after the frame indicator.
        var json = JsonConvert.SerializeObject(new
        {
            FormatIdentifiers = new[] { new { IdentifierPosition = "0", ByteSequence = "4D3444415441", Date = DateTime.UnixEpoch } },
            Rules = new[] { new { _FrameIndicatorRule = "000001B0", _FrameIfThenRule = "TRUE", _FrameTypeRule = "I", _FrameLengthRule = $"{video.Length / 3}", _VideoEndRule = $"[FrameIndicator] + {video.Length / 3}" } },
        });
        _Format.Directory!.Create();
        // The format file is stored encrypted, the way the app reads it.
        File.WriteAllText(_Format.FullName, EncryptHelper.Encrypt(json));
        var path = Path.Combine(_Dir.FullName, "legacy.dat");
        File.WriteAllBytes(path, [.. "M4DATA"u8, .. video]);
        var node = new FileInputNodeData(new object(), "legacy.dat", ForceInputCodec.Auto, null, NodeDataTypes.SameAsSource,
            new Metadata(), path, path, InputNodeState.None, 1, string.Empty) { AggregateInfo = AggregateMediaInfo.Default };

        var format = _Services.GetRequiredService<ITranscoder>().Detect(node, out _);
        // Parsing through IFormat checks the extracted segment before the merge step that Process
        // runs.
        var segment = Assert.Single((await ((IFormat)format).Parse(node, new(_Dir.CreateSubdirectory("temp")))).ParsedSegments);

        Assert.Equal("h264,64,48,3", Exec.Run("ffprobe", $"-v error -count_frames -show_entries stream=codec_name,width,height,nb_read_frames -of csv=p=0 \"{segment.FileLocation}\"").Trim());
        // Processing goes on to merge the segment, whose container names are hidden strings.
        var e = await Assert.ThrowsAnyAsync<Exception>(() => format.Process(node, _Dir.CreateSubdirectory("out"), default));
        // The failure can come wrapped, so the innermost exception is checked.
        Assert.IsType<NotSupportedException>(e.GetBaseException());
    }
}

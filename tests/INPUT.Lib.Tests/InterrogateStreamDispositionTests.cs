using INPUT.Lib.Models;
using INPUT.Lib.Services;
using INPUT.Lib.Services.Ffmpeg;
using Microsoft.Extensions.DependencyInjection;
using Norderio.Ffmpeg.Sources;

namespace INPUT.Lib.Tests;

/// <summary>
/// The interrogate player opens the video/audio pair the container marks as default, so the
/// metadata must carry each stream's default mark.
/// </summary>
public class InterrogateStreamDispositionTests
{
    [Fact]
    public async Task Metadata_MarksOnlyTheDefaultStream()
    {
        var dir = Directory.CreateTempSubdirectory("disp");
        try
        {
            var file = new FileInfo(Path.Combine(dir.FullName, "two.mkv"));
            Exec.Ffmpeg("-f lavfi -i testsrc=size=64x48:rate=5:duration=1 -map 0:v -map 0:v -c:v mpeg4 " +
                $"-disposition:v:0 0 -disposition:v:1 default \"{file.FullName}\"");
            using var provider = new ServiceCollection().AddInputLib().BuildServiceProvider();

            var metadata = await provider.GetRequiredService<IMetadataService>().GetMetadataAsync(new FileInputFormat(file));

            Assert.Equal([Disposition.None, Disposition.Default], metadata.Streams.Select(s => s.Disposition));
        }
        finally
        {
            dir.Delete(true);
        }
    }
}

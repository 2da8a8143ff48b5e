using System.Diagnostics;

namespace Norderio.Ffmpeg.Tests;

/// <summary>
/// A 2 s test clip made once with the ffmpeg on PATH: 320x240 mpeg4 at 25 fps with a key frame
/// every 10 frames, an aac sine track, and a title tag.
/// </summary>
internal static class Clip
{
    private static readonly Lazy<FileInfo> _File = new(() =>
    {
        var file = new FileInfo(Path.Combine(Directory.CreateTempSubdirectory("ffmpeg-tests").FullName, "clip.mp4"));
        Run("-v error -y -f lavfi -i testsrc=duration=2:size=320x240:rate=25 -f lavfi -i sine=duration=2 " +
            $"-c:v mpeg4 -g 10 -bf 0 -c:a aac -metadata title=clip -shortest \"{file.FullName}\"");
        return file;
    });

    public static FileInfo File => _File.Value;

    public static byte[] Run(string arguments)
    {
        using var process = Process.Start(new ProcessStartInfo("ffmpeg", arguments) { RedirectStandardOutput = true })!;
        using var output = new MemoryStream();
        process.StandardOutput.BaseStream.CopyTo(output);
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output.ToArray();
    }
}

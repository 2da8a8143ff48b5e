using INPUT.ViewModels.Nodes;

namespace INPUT.Tests;

public class WorkflowNodeTests
{
    [Fact]
    public void AddSubtitle_VttBecomesCornerAss_OverlappingCuesTakeDifferentCorners()
    {
        string vtt = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.vtt");
        string? assPath = null;
        // Cue 2 (2.5–3.0 s) overlaps cue 1 (1–4 s), so it takes another corner. Cue 3 overlaps
        // nothing and gets Corner1 again. Tags are stripped, line breaks become \N, and
        // 01:00:05.000 becomes 1:00:05.00.
        File.WriteAllText(vtt, "WEBVTT\n\n00:00:01.000 --> 00:00:04.000\n<b>First</b>\nline two\n\n00:00:02.500 --> 00:00:03.000 align:start\nSecond\n\n01:00:05.000 --> 01:00:06.250\nThird\n");
        try
        {
            Assert.True(VttDistributedAssConverter.IsVttFile(vtt));
            Assert.False(VttDistributedAssConverter.IsVttFile("clip.srt"));

            assPath = VttDistributedAssConverter.ConvertToCornerAss(vtt);
            string ass = File.ReadAllText(assPath!);

            Assert.Contains("Dialogue: 0,0:00:01.00,0:00:04.00,Corner1,,0,0,0,,First\\Nline two", ass);
            Assert.Contains("Dialogue: 0,0:00:02.50,0:00:03.00,Corner3,,0,0,0,,Second", ass);
            Assert.Contains("Dialogue: 0,1:00:05.00,1:00:06.25,Corner1,,0,0,0,,Third", ass);
        }
        finally
        {
            File.Delete(vtt);
            if (assPath is not null)
                File.Delete(assPath);
        }
    }
}

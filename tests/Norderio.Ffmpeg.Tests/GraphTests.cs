/*
 * Exercises the generic graph's reachability walk and value projection, and checks that a filter
 * graph whose crop is larger than the decoded frame throws an ArgumentOutOfRangeException.
 */
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;

namespace Norderio.Ffmpeg.Tests;

public class GraphTests
{
    [Fact]
    public void WalksAVertexReachedByTwoPathsOnce()
    {
        var graph = new Graph<string>("source", "video", "audio", "mux");
        graph.Connect("source", "video");
        graph.Connect("source", "audio");
        graph.Connect("video", "mux");
        graph.Connect("audio", "mux");

        // Mux is reached through both video and audio but must appear once. The expected list
        // includes "source" itself, so with the flag set the start vertex is part of the result.
        // Order() sorts the output so the walk's own visiting order does not matter.
        Assert.Equal(["audio", "mux", "source", "video"], graph.GetAllNextItems("source", true).Order());
    }

    [Fact]
    public void ProjectsAGraphOfValueTypes()
    {
        var graph = new Graph<int>(1, 2);
        graph.Connect(1, 2);

        // Projection maps every vertex through x * 10, so the edge 1 -> 2 becomes 10 -> 20 and is
        // looked up by its projected key 10.
        var projected = graph.Project(x => x * 10);

        Assert.Equal([20], projected.GetNextItems(10));
    }

    [Fact]
    public void AFilterGraphThatFailsToConfigureThrows()
    {
        // ToList enumerates the filtered frames, so a failure raised only once frames are pulled
        // still happens inside the asserted lambda.
        using var context = new FormatContext(Clip.File);

        // crop cannot cut 640x480 out of the 320x240 clip, so the graph does not configure.
        Assert.Throws<ArgumentOutOfRangeException>(() =>
            context.Decode(0).Filter(BufferSinkFilter.Video, new CropFilter { Width = "640", Height = "480" }).ToList());
    }
}

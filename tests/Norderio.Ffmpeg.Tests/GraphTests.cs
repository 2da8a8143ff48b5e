using Norderio.Ffmpeg.Filters;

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

        // The result holds the start vertex too, and "mux" only once although both branches reach
        // it.
        Assert.Equal(["audio", "mux", "source", "video"], graph.GetAllNextItems("source", true).Order());
    }

    [Fact]
    public void ProjectsAGraphOfValueTypes()
    {
        var graph = new Graph<int>(1, 2);
        graph.Connect(1, 2);

        // Projecting maps every vertex and keeps the edges, so 1→2 becomes 10→20.
        var projected = graph.Project(x => x * 10);

        Assert.Equal([20], projected.GetNextItems(10));
    }
}

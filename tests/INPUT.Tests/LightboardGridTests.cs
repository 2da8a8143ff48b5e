using INPUT.ViewModels.VfrLightboard;
using OpenCvSharp;

namespace INPUT.Tests;

public class LightboardGridTests
{
    // A detected board: seven rows of 10, 9, 10, 9, 10, 9, 10 lights, 20 px apart.
    private static List<Point2f> Board() =>
        [.. Enumerable.Range(0, 7).SelectMany(row => Enumerable.Range(0, row % 2 == 0 ? 10 : 9)
            .Select(col => new Point2f(10 + 20 * col, 10 + 20 * row)))];

    [Fact]
    public void DetectedBoardIsValidAndRemovingALightInvalidatesIt()
    {
        // The board has 67 points, 4 × 10 + 3 × 9. The grid sorts them into 54 Lights and 9
        // RevLights.
        var grid = new LightboardGrid(Board());

        Assert.True(grid.IsValid);
        Assert.Equal(54, grid.Lights.Count);
        Assert.Equal(9, grid.RevLights.Count);
        // (190, 10) is the tenth light of the first row: x = 10 + 20 × 9.
        Assert.Equal(new Point2f(190, 10), grid.GetPosition(LightKind.Interval, 1));

        var changed = 0;
        grid.LightsChanged += (_, _) => changed++;
        // GetPosition returns null for a light it lacks, hence the !.
        grid.Remove(grid.GetPosition(LightKind.Reference, 1)!.Value);

        Assert.Equal(1, changed);
        Assert.False(grid.IsValid);
    }
}

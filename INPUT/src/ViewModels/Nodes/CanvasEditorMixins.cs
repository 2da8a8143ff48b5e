/*
 * Lays out images as tiles on a grid for the canvas editor, taking either image sources or preview
 * bitmaps fetched for execution graphs. Both entry points wrap each image in a TileData and pass
 * the list to LayoutTileData, which fills in grid cells, optional uniform sizes, positions with
 * margins and z-order.
 */
using System.Collections;
using System.Windows;
using System.Windows.Media;

using Norderio.Ffmpeg.Models;

using CommunityToolkit.Diagnostics;

using INPUT.Lib;
using INPUT.Lib.Graphs;
using INPUT.Services;

using Point = System.Windows.Point;
using Size = Norderio.Ffmpeg.Models.Size;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;
using ColorMatrix = System.Drawing.Imaging.ColorMatrix;
using ImageAttributes = System.Drawing.Imaging.ImageAttributes;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace INPUT.ViewModels.Nodes;

internal static class CanvasEditorMixins
{
    /// <summary>
    /// Tiles keep the order of the images and are returned after layout.
    /// </summary>
    public static IEnumerable<TileData> GetTiledData(this IEnumerable<ImageSource> images, bool scaleInputs, int margin)
    {
        var imageTiles = images.Select(x => new TileData(x)).ToList();

        LayoutTileData(imageTiles, scaleInputs, margin);

        return imageTiles;
    }

    /// <summary>
    /// Previews are awaited one at a time, so tiles follow the order of the graphs.
    /// </summary>
    public static async Task<IReadOnlyList<TileData>> GetTiledData(this IEnumerable<ExecutionGraph> executionGraphs , IBitmapService bitmapService, bool scaleInputs, int margin)
    {
        Guard.IsNotNull(executionGraphs);
        Guard.IsNotNull(bitmapService);

        var imageTiles = new List<TileData>();

        foreach (var graph in executionGraphs)
        {
            var source = await bitmapService.GetPreviewForExecutionGraph(graph);
            imageTiles.Add(new TileData(source));
        }

        LayoutTileData(imageTiles, scaleInputs, margin);

        return imageTiles;
    }

    private static void LayoutTileData(List<TileData> tileData, bool scaleInputs, int margin)
    {
        // Row count is the floor of the square root of the tile count, and columns take the rest;
        // for 5 tiles, ySize is 2 and xSize is ceil(2.5) = 3, so tile 4 lands in column 1, row 1.
        int ySize = tileData.Count == 2 ? 1 : (int)Math.Sqrt(tileData.Count);
        int xSize = (int)Math.Ceiling(tileData.Count / (double)(ySize));

        // Calculate tile image bounds
        for (int i = 0; i < tileData.Count; i++)
        {
            tileData[i].Column = i % xSize;
            tileData[i].Row = (i / xSize) % ySize;
            // A tile without an image gets zero width and height.
            tileData[i].Width = (int)(tileData[i].Image?.Width ?? default);
            tileData[i].Height = (int)(tileData[i].Image?.Height ?? default);
            tileData[i].ZIndex = i;
        }

        // Scale Inputs
        if (scaleInputs)
        {
            // Every tile takes the one size that Containing returns for all tile sizes.
            var (width, height) = tileData.Select(x => new Size(x.Width, x.Height)).Containing();
            tileData.ForEach(x =>
            {
                x.Width = width;
                x.Height = height;
            });
        }

        // Position images
        foreach (var tile in tileData)
        {
            var prevColumnTiles = tileData.Where(x => x.Column == tile.Column - 1).ToList();
            var prevRowTiles = tileData.Where(x => x.Row == tile.Row - 1).ToList();
            // A tile starts one margin past the furthest right edge in the previous column, then
            // is centered in its column; a 60-wide tile in a column whose widest is 100 shifts by
            // (100 + 1 - 60) / 2 = 20.
            tile.X = (prevColumnTiles.Any() ? prevColumnTiles.Max(x => x.Right) + margin : margin) + (tileData.Where(x => x.Column == tile.Column).Max(x => x.Width) + 1 - tile.Width) / 2;
            tile.Y = (prevRowTiles.Any() ? prevRowTiles.Max(x => x.Bottom) + margin : margin) + (tileData.Where(x => x.Row == tile.Row).Max(x => x.Height) + 1 - tile.Height) / 2;
        }

        // Zindex ordering
        tileData.Sort((a, b) => a.ZIndex.CompareTo(b.ZIndex));
    }
}

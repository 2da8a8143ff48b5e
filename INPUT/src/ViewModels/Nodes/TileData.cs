/*
 * Holds an image together with its tile placement: position, size, grid row and column, and
 * stacking order.
 */
using System.Windows.Media;

namespace INPUT.ViewModels.Nodes
{
    internal class TileData
    {
        public TileData(ImageSource image)
        {
            Image = image;
        }

        public ImageSource Image { get; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// X 10 and Width 200 give Right 210; Bottom is derived the same way from Y and Height.
        /// </summary>
        public int Right => X + Width;
        public int Bottom => Y + Height;
        public int Row { get; set; }
        public int Column { get; set; }
        public int ZIndex { get; set; }
    }
}

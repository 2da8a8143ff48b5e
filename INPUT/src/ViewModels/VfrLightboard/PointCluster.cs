/*
 * A collection of 2D points that keeps their mean as Average, recomputed after each insertion.
 */
using System.Collections.ObjectModel;
using OpenCvSharp;

namespace INPUT.ViewModels.VfrLightboard
{
    public class PointCluster : Collection<Point2f>
    {
        // This is the average center of the Point2fs
        public Point2f Average { get; private set; }

        protected override void InsertItem(int index, Point2f item)
        {
            base.InsertItem(index, item);
            // Each insert makes a full pass over all items, so adding n points costs O(n²) in
            // total. For example, after inserting (0,0) and then (2,4), Average is (1,2).
            Average = Center();
        }

        private Point2f Center()
        {
            if (Count == 0)
            {
                return new Point2f(0, 0);
            }

            float xSum = 0, ySum = 0;

            for (int i = 0; i < Count; i++)
            {
                var point = this[i];
                xSum += point.X;
                ySum += point.Y;
            }

            xSum /= Count;
            ySum /= Count;

            return new Point2f(xSum, ySum);
        }
    }
}

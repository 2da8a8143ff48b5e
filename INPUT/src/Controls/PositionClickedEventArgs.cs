/*
 * Event data carrying a clicked position as a double, set at construction.
 */
using System;

namespace INPUT.Controls;

public class PositionClickedEventArgs : EventArgs
{
    public double Position { get; init; }

    public PositionClickedEventArgs(double position)
    {
        Position = position;
    }
}

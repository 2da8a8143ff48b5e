using System;

namespace INPUT.Utilities;

/// <summary>   Event information for the Span Location Changed event. </summary>
internal class SpanLocationChangedEventArgs
{
    /// <summary>
    /// Y positions before and after the move; YDiff is positive when the top moves down, e.g. 10 to
    /// 25 gives 15.
    /// </summary>
    public SpanLocationChangedEventArgs(double previousTop, double newTop)
    {
        PreviousTop = previousTop;
        NewTop      = newTop;
    }

    /// <summary>   Gets or sets the previous top. </summary>
    public double PreviousTop { get; set; }

    /// <summary>   Gets or sets the new top. </summary>
    public double NewTop { get; set; }

    /// <summary>   Gets the y coordinate difference. </summary>
    public double YDiff => NewTop - PreviousTop;
}

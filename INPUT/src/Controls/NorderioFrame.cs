/*
 * A Frame that resets InheritanceBehavior to Default, so inherited properties flow into hosted
 * pages.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Controls;

public class NorderioFrame : Frame
{
    public NorderioFrame()
    {
        InheritanceBehavior = InheritanceBehavior.Default;
    }
}

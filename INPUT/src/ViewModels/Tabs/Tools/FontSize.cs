/*
 * Holds an integer size paired with a double value, both settable.
 */
namespace INPUT.ViewModels.Tabs.Tools;

public class FontSize(int size, double value)
{
    public int Size { get; set; } = size;

    public double Value { get; set; } = value;
}

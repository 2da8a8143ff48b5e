/// <summary>
/// Mutable value type that pairs an integer width with a height.
/// </summary>
internal struct Extent
{
    public int Width;

    public int Height;
}

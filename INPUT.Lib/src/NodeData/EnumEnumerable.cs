namespace INPUT.Lib.NodeData;

/// <summary>
/// Lists the declared values of an enum.
/// </summary>
internal static class EnumEnumerable
{
    public static IEnumerable<T> GetEnumValues<T>() where T : struct, Enum => Enum.GetValues<T>();
}

namespace INPUT.Lib.CalreroParser.Utilities;

public static class HexStringExtensions
{
    /// <summary>
    /// Hex digits (spaces allowed, e.g. "00 00 01 B6") to bytes; null or empty text gives no bytes.
    /// </summary>
    public static byte[] StringToByteArray(this string? hex)
        => string.IsNullOrWhiteSpace(hex) ? [] : Convert.FromHexString(hex.Replace(" ", string.Empty, StringComparison.Ordinal));
}

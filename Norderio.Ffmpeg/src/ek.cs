/// <summary>
/// The helper that opens the hidden string table's resource for <see cref="dw"/>.
/// </summary>
internal static class ek {
	public static System.IO.MemoryStream atm(System.IO.Stream stream) {
		throw new NotSupportedException("the hidden string table is not part of the source");
	}
}

/*
 * Looks up strings by integer id. On first use, a lazily built table reads consecutive
 * length-prefixed strings from an embedded resource, whose name comes from aqa(0).
 */
using System.Collections.Generic;

internal sealed class dw {
	public static string apz(int id) {
		return StringTable.Instance.Get(id);
	}

	public static string aqa(int key) {
		char[] chars = "%\u0002\u00051".ToCharArray();
		for (int index = chars.Length - 1; index >= 0; index--) {
			// Each char is XORed with 97 and with key, so the loop direction does not change the
			// result.
			chars[index] = (char)(chars[index] ^ 97 ^ key);
		}
		return new string(chars);
	}

	sealed class StringTable {
		static readonly StringDecoder decoder;
		public static readonly StringTable Instance;

		Dictionary<int, string> strings;

		static StringTable() {
			decoder = aqa;
			Instance = new StringTable();
		}

		StringTable() {
			// The stream's length is read once, before the loop reads strings up to it.
			System.IO.MemoryStream stream = ek.atm(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder.Invoke(0))!)!;
			long length = stream.Length;
			System.IO.BinaryReader reader = new(stream);
			strings = new Dictionary<int, string>();
			while (stream.Position < length) {
				// Each key is the string's starting byte offset plus 24, XORed with 14268. For
				// example, offset 0 gives 24 ^ 14268 = 14244. A repeated key makes Add throw.
				strings.Add(((int)stream.Position + 24) ^ 14268, reader.ReadString());
			}
		}

		public string Get(int id) {
			// An id that is not in the table throws KeyNotFoundException.
			return strings[id];
		}
	}

	delegate string StringDecoder(int key);
}

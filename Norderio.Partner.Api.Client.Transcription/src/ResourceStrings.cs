/*
 * Looks up strings by integer id in a table read once from an embedded manifest resource, whose
 * name DecodeString(0) builds, then keeps them in a dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class ResourceStrings
{
    public static string GetString(int id)
    {
        return ResourceStrings.PageCache.Instance.GetPage(id);
    }

    public static string DecodeString(int key)
    {
        char[] array = "\u001f\u00178\" ".ToCharArray();
        int num;
        // Walks the characters from last to first, XORing each with 117 and then with key.
        for (num = array.Length; --num >= 0; array[num] = (char)(array[num] ^ 117 ^ key)) { ; }
        return new string(array);
    }

    private sealed class PageCache
    {
        private static readonly StringDecoder decoder = new StringDecoder(ResourceStrings.DecodeString);

        public static readonly PageCache Instance = new PageCache();

        private Dictionary<int, string> pages;

        private PageCache()
        {
            // The resource stream passes through o.db before reading.
            MemoryStream memoryStream = o.db(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder.Invoke(0)));
            long length = memoryStream.Length;
            BinaryReader binaryReader = new BinaryReader(memoryStream);
            this.pages = new Dictionary<int, string>();
            while (memoryStream.Position < length)
            {
                // Each entry's key is its starting stream position plus 92, XORed with 25277; the
                // entry at position 0 gets 92 ^ 25277 = 25313.
                this.pages.Add(((int)memoryStream.Position + 92) ^ 25277, binaryReader.ReadString());
            }
        }

        public string GetPage(int id)
        {
            // An id missing from the table throws KeyNotFoundException.
            return this.pages[id];
        }
    }

    private delegate string StringDecoder(int p0);
}

using System.IO;
using System.Collections.Generic;
using System.Reflection;
#nullable enable

internal sealed class StringTable
{
    public static string Get(int offset)
    {
        return Cache.Instance.Lookup((offset));
    }
    
    private delegate string StringDecoder(int key);
    
    private sealed class Cache
    {
        private static readonly StringDecoder decoder = Decode;
        public static readonly Cache Instance = new Cache();
        private Dictionary<int, string> strings;
        
        private Cache()
        {
            MemoryStream stream = cg.pb(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();
            while ((stream.Position < length))
            {
                strings.Add((((int)(stream.Position) + 35) ^ 26060), reader.ReadString());
            }
        }
        
        public string Lookup(int offset)
        {
            return strings[offset];
        }
    }
    
    public static string Decode(int key)
    {
        char[] chars = "\f-8\b\u0016".ToCharArray();
        int index = chars.Length;
        while (((index = (index - 1)) >= 0))
        {
            chars[index] = ((char)((chars[index] ^ 124) ^ key));
        }
        return new string(chars);
    }
    
    internal static int Select(int value) => (value == 138) ? -242 : -1;
    
}

/*
 * Builds an XML tree of the MP4 boxes found in a stream, where each box becomes an element named
 * by its four-character type with Offset and Length attributes, all nested under a Root element
 * that spans the whole stream. Parse reads one header at a time with ReadAtom and recurses into
 * any box with more than 8 bytes after its header. After each box it seeks to that box's end. At
 * any level, the first header that fails ReadAtom's checks or runs past its parent ends the scan
 * of that level only.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public partial class Mp4Document : XDocument
{
	/// <summary>
	/// Reading Offset or Length gives 0 when the attribute is missing or does not parse as a long.
	/// </summary>
	private class Atom : XElement
	{
		public Atom(string name) : base(name) { }
		
	    public long Offset
	    {
		    get => long.TryParse(Attribute(nameof(Offset))?.Value, out var value) ? value : 0;
		    init => SetAttributeValue(nameof(Offset), value);
	    }

	    public long Length
	    {
		    get => long.TryParse(Attribute(nameof(Length))?.Value, out var value) ? value : 0;
		    init => SetAttributeValue(nameof(Length), value);
	    }
	}

	/// <summary>
	/// A type such as "moov" matches, but one that starts with a digit or holds a space or symbol
	/// fails, and that failure ends the scan at that level.
	/// </summary>
	[GeneratedRegex("^[A-Za-z][A-Za-z0-9]{3}$")]
    private static partial Regex FourCC();
    
    /// <summary>
    /// Header bytes to skip before looking for children, keyed by box type; a uuid box carries a
    /// 16-byte extended type after its 8-byte header.
    /// </summary>
    private static IReadOnlyDictionary<string, uint> DataSizes { get; } = 
	    new Dictionary<string, uint>
	    {
		    ["uuid"] = 16
	    };
    
    public Mp4Document() : base(new XDeclaration("1.0", "utf-8", "yes")) { }
    
    public static Mp4Document Parse(FileInfo file, long fromPosition = 0)
    {
	    using var stream = file.OpenRead();
	    return Parse(stream, fromPosition);
    }

    public static Mp4Document Parse(Stream stream, long fromPosition = 0)
    {
	    var document = new Mp4Document();
	    // Root spans the full stream length even when fromPosition is not 0, so top-level boxes
	    // are bounded only by the end of the stream.
	    var parent = new Atom("Root") { Offset = 0, Length = stream.Length };
	    stream.Position = fromPosition;
	    using var reader = new BigEndianReader(stream, Encoding.ASCII, true);
	    
		ParseChildren(parent, reader, 0);
		document.Add(parent);
		return document;
	    
		void ParseChildren(Atom parent, BigEndianReader reader, int depth)
		{
			// Boxes deeper than 64 levels are still added as elements, but their contents are not
			// searched for children.
			if (depth > 64)
				return;

			long parentEnd = parent.Offset + parent.Length;

			while (true)
			{
				var atomResult = ReadAtom(reader);
				if (atomResult is not { } info) break;
				
				var (offset, size, type) = info;
				
				if (type is null || offset >= parentEnd) break;
	
				long atomEnd = offset + size;
				if (atomEnd > parentEnd) break; // child can't exceed parent
	
				var atom = new Atom(type) { Offset = offset, Length = size };
				parent.Add(atom);
				
				// Skip fixed fileds
				if (DataSizes.TryGetValue(atom.Name.LocalName, out var dataSize))
				{
					// Example: a uuid box at offset 100 with size 40 leaves the reader at 108, and
					// 108 + 16 = 124 is not past 140, so children are sought from 124.
					long newPosition = reader.BaseStream.Position + dataSize;

					// Ensure padding does not exceed atom bounds
					if (newPosition > atomEnd)
						break;

					reader.BaseStream.Position = newPosition;
				}
				
				// The payload is tried as child headers only when more than 8 bytes remain. For a
				// box of size 16 at offset 0 the reader is at 8, and 8 + 8 is not less than 16, so
				// there is no descent. A leaf payload that fails ReadAtom yields no children.
				if (reader.BaseStream.Position + 8 < atomEnd)
					ParseChildren(atom, reader, depth + 1);
				
				// Always move to next atom boundary
				reader.BaseStream.Position = atomEnd;
			}
		}
		    
		// The size is the 32-bit total including the header. Values 0 and 1 fail the size >= 8
		// test, so boxes that use them end the scan. Every null return rewinds the stream to where
		// the header began.
		static (long offset, uint size, string type)? ReadAtom(BigEndianReader reader)
        {
	        var offset = reader.BaseStream.Position;
	        
	        // Make sure we haven't reeached the end
	        if (offset + 8 > reader.BaseStream.Length) return null;
	        
	        // Read the size as a 32bit int
	        var size =  reader.ReadUInt32();
	        
	        // Read the type as a 4 character string
	        var type = new string(reader.ReadChars(4));
	        
	        // See if the type looks valid
	        if (size >= 8 && FourCC().IsMatch(type))
	        {
		        // Make sure the full atom contents fit inside the stream
		        if (offset + size > reader.BaseStream.Length)
		        {
			        reader.BaseStream.Position = offset; // restore
			        return null;
		        }
                
		        return (offset, size, type);
	        }
	        else
            {
                // Restore reader back to original position
                reader.BaseStream.Position = offset;
                return null;
            }
        }
    }
}

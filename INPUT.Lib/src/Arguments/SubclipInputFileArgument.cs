/*
 * Uses a byte-range subfile URL when the subclip seeks by bytes and both the start and end byte
 * positions exist; otherwise it uses the plain source path. For example, start 100 and end 900
 * give "subfile,,start,100,end,900,,:" followed by the path.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments
{
    internal class SubclipInputFileArgument : InputFileArgument
    {
        public SubclipInputFileArgument(Subclip subclip) : base(ToPath(subclip))
        {
            Subclip = subclip;
        }

        public Subclip? Subclip { get; }

        private static string ToPath(Subclip? subclip)
            => subclip is {SeekMode: SeekMode.Bytes, StartingKeyFrame.BytePosition: { } start, EndingFrame.BytePosition: { } end } 
            ? $"subfile,,start,{start},end,{end},,:{subclip.SourceFilePath}"
            : subclip!.SourceFilePath;
    }
}

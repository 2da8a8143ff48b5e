/*
 * I/O open flags that combine by OR; ReadWrite is 1 | 2 = 3.
 */
namespace Norderio.Ffmpeg.Format;

[Flags]
public enum IOFlags
{
	Read = 1,
	Write = 2,
	ReadWrite = Read | Write,
	NonBlocking = 8,
	Direct /* Avoid buffering */ = 0x8000,
}

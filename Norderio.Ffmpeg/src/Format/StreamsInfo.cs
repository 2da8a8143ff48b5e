/*
 * Presents a native array of AVStream pointers and its length as a read-only list, wrapping each
 * element in a new MediaStream on access; enumeration yields nothing when the pointer is null.
 */
using System.Collections;
using System.Collections.Generic;
using Norderio.Ffmpeg.native.avformat;

namespace Norderio.Ffmpeg.Format;

unsafe public readonly record struct StreamsInfo(nint Pointer, int Count) : IReadOnlyList<MediaStream>
{
	internal StreamsInfo(AVStream** streams, int count)
		: this((nint)streams, count)
	{
	}

	/// <summary>
	/// Casts the stored address back to the pointer array, so the record itself only holds a plain
	/// nint.
	/// </summary>
	internal AVStream** Streams => (AVStream**)Pointer;

	public MediaStream this[int index] => new MediaStream(Streams[index]);

	public IEnumerator<MediaStream> GetEnumerator()
	{
		if (Pointer == default)
			yield break;

		for (int i = 0; i < Count; i++)
			yield return this[i];
	}

	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

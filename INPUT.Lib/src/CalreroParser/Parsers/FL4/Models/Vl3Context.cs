/*
 * An EF Core context over a vl3 SQLite index. Each row of its frames table points to a frame in a
 * separate media file, and the constructor requires both files to exist.
 */
using System.ComponentModel.DataAnnotations.Schema;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;
using Microsoft.EntityFrameworkCore;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

internal class Vl3Context : Fl4ContextBase, IVaultContext
{
	public Vl3Context(FileInfo file, FileInfo mediaFile) : base(file)
	{
		Guard.IsNotNull(file);
		Guard.IsTrue(file.Exists);
		Guard.IsNotNull(mediaFile);
		Guard.IsTrue(mediaFile.Exists);
		MediaFile = mediaFile;
	}

	public FileInfo MediaFile { get; }

	public DbSet<FrameRef> Frames => Set<FrameRef>();

	IQueryable<IVaultFrame> IVaultContext.Frames => Frames;

	[Table("frames")]
	public class FrameRef : IVaultFrame
	{
		/// <summary>
		/// EF Core puts the owning context into this constructor when it builds a row, so every
		/// frame points at the context's media file.
		/// </summary>
		private FrameRef(Vl3Context context)
		{
			File = context.MediaFile;
		}

		public int Id { get; init; }
		public FileInfo File { get; }

		[Column("input_id")]
		public int InputId { get; init; }
		[Column("codec_type")]
		public Fl4Codec CodecType { get; init; }
		[Column("capture_date_time")]
		public double CaptureDateTime { get; init; }

		/// <summary>
		/// Vl3 rows have no size columns, so the values are fixed: PCM frames count as 8000 Hz at 8
		/// bits, and all other frames as 640x480.
		/// </summary>
		public int WidthOrSamplingFreq => CodecType == Fl4Codec.Pcm ? 8000 : 640;
		public int HeightOtBitsPerSample => CodecType == Fl4Codec.Pcm ? 8 : 480;

		[Column("frame_length")]
		public uint FrameLength { get; init; }
		[Column("frame_offset")]
		public long FrameOffset { get; init; }
		/// <summary>
		/// The is_reference column marks a frame as an I-frame.
		/// </summary>
		[Column("is_reference")]
		public bool IsIFrame { get; init; }
	}
}

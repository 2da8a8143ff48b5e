/*
 * An EF Core context over a vl4 SQLite index that can also be opened for writing. Unlike vl3, each
 * frame row stores its own width or sampling rate and height or bits per sample.
 */
using System.ComponentModel.DataAnnotations.Schema;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;
using Microsoft.EntityFrameworkCore;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

public class Vl4Context(FileInfo file, FileInfo mediaFile, bool readOnly = true) : Fl4ContextBase(file, readOnly), IVaultContext
{
	public FileInfo MediaFile { get; } = mediaFile;

	public DbSet<FrameRef> Frames => Set<FrameRef>();

	IQueryable<IVaultFrame> IVaultContext.Frames => Frames;

	[Table("frames")]
	public record FrameRef : IVaultFrame
	{
		/// <summary>
		/// Lets code build a frame for any media file without going through EF.
		/// </summary>
		public FrameRef(FileInfo file)
		{
			File = file;
		}
		
		/// <summary>
		/// EF Core uses this constructor when it builds a row, putting in the owning context so
		/// File becomes its media file.
		/// </summary>
		private FrameRef(Vl4Context context)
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
		[Column("width_or_sampling_freq")]
		public int WidthOrSamplingFreq { get; init; }
		[Column("height_or_bits_per_sample")]
		public int HeightOtBitsPerSample { get; init; }

		[Column("frame_length")]
		public uint FrameLength { get; init; }
		[Column("frame_offset")]
		public long FrameOffset { get; init; }
		[Column("is_i_frame")]
		public bool IsIFrame { get; init; }
	}
}

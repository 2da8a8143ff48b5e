/*
 * Describes a video-input filter whose settings are exposed as init-only properties, each tagged
 * with a FilterProperty name; the backing fields start from initializer values, and
 * object-initializer assignments replace them.
 */
using System.Collections.Immutable;

namespace Norderio.Ffmpeg.Filters;

public record LensfunFilter : FilterSpecBase, IEquatable<LensfunFilter>
{
	/// <summary>
	/// Fixed at Video, since no accessor lets a caller change it.
	/// </summary>
	private readonly MediaTypes inputs = MediaTypes.Video;

	private readonly string filter = dw.apz(11931);

	private readonly string dbPath = dw.apz(11923);

	private readonly string cameraMake = dw.apz(11923);

	private readonly string cameraModel = dw.apz(11923);

	private readonly string lensModel = dw.apz(11923);

	/// <summary>
	/// Stays 0.0 unless set through the initializer.
	/// </summary>
	private readonly double scale;

	public override MediaTypes Inputs => inputs;

	public override string Filter => filter;

	[FilterProperty("db_path")]
	public string DbPath
	{
		get
		{
			return dbPath;
		}
		init
		{
			dbPath = value;
		}
	}

	[FilterProperty("make")]
	public string CameraMake
	{
		get
		{
			return cameraMake;
		}
		init
		{
			cameraMake = value;
		}
	}

	[FilterProperty("model")]
	public string CameraModel
	{
		get
		{
			return cameraModel;
		}
		init
		{
			cameraModel = value;
		}
	}

	[FilterProperty("lens_model")]
	public string LensModel
	{
		get
		{
			return lensModel;
		}
		init
		{
			lensModel = value;
		}
	}

	[FilterProperty("scale")]
	public double Scale
	{
		get
		{
			return scale;
		}
		init
		{
			scale = value;
		}
	}

	/// <summary>
	/// Parameterless so instances are built with object-initializer syntax against the init
	/// accessors.
	/// </summary>
	public LensfunFilter()
	{
	}
}

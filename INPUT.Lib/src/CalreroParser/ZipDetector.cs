using System.IO.Compression;
using INPUT.Lib.CalreroParser.Parsers.G64;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser;

public partial class ZipDetector : IZipDetector
{
	/// <summary>
	/// Zip detection is only the first gate; Genetec containers and spreadsheets also carry zip
	/// signatures and are rejected afterwards.
	/// </summary>
	public bool IsZipFile(FileInfo file)
	{
		if (!file.IsZipFile())
		{
			return false;
		}

		// if it's a zipped Genetec, it's probably not actually a zip file
		if (IsGenetecFile(file))
		{
			return false;
		}

		// .xls/x files use zip as their base format
		// some of these are misdetected as raw zip files
		if (file.IsSpreadsheet())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Opens the file a second time, separately from the zip check; the stream is disposed before
	/// returning.
	/// </summary>
	internal static bool IsGenetecFile(FileInfo file)
	{
		using var stream = file.OpenRead();
		return G64xFormat.ContainsGenetec(stream);
	}
}

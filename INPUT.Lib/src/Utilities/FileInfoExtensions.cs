using System;
using System.IO;
using System.IO.Compression;
using System.IO.Enumeration;
using System.IO.Packaging;
using System.Linq;

using INPUT.Lib.CalreroParser.Parsers;

namespace INPUT.Lib.Utilities
{
  /// <summary>
  /// FileInfo helpers for file type metadata
  /// </summary>
  public static partial class FileInfoExtensions
  {
    public static bool IsZipFile(this FileInfo file)
    {
      ArgumentNullException.ThrowIfNull(file);
      using var stream = File.OpenRead(file.FullName);
      // Reads from the start of the file, and the stream is closed when the check returns.
      return IsZipFile(stream);
    }

    /// <summary>
    /// Looks for a zip signature (a local file header, or the end record of an empty archive) at
    /// the start of the stream; the stream's position is left as it was.
    /// </summary>
    public static bool IsZipFile(this Stream stream)
    {
      ArgumentNullException.ThrowIfNull(stream);
      long position = stream.Position;
      try
      {
        Span<byte> buffer = stackalloc byte[4];
        stream.Position = 0;
        return stream.ReadAtLeast(buffer, buffer.Length, false) == buffer.Length
          && (buffer.SequenceEqual("PK\x03\x04"u8) || buffer.SequenceEqual("PK\x05\x06"u8));
      }
      finally
      {
        stream.Position = position;
      }
    }

    public static bool IsPdfFile(this FileInfo file)
    {
      ArgumentNullException.ThrowIfNull(file);
      using Stream fs = file.OpenRead();
      Span<byte> buffer = stackalloc byte[4];
      // Files shorter than the four byte header are not PDFs, and a short read counts as a
      // mismatch.
      if (fs.Read(buffer) != buffer.Length)
      {
        return false;
      }
      return buffer.SequenceEqual("%PDF"u8);
    }

    public static bool IsSpreadsheet(this FileInfo file)
    {
      ArgumentNullException.ThrowIfNull(file);

      // Extension matching ignores case, so "Book.XLSX" is also opened as a package to confirm it
      // has at least one part.
      if (FileSystemName.MatchesSimpleExpression("*.xlsx".AsSpan(), file.Name.AsSpan(), true))
      {
        // https://stackoverflow.com/questions/712684/how-to-know-if-a-file-is-open-in-excel
        using Package package = Package.Open(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
        // Package.Open does not throw ArgumentException for a zip file
        return package.GetParts().Any();
      }

      if (FileSystemName.MatchesSimpleExpression("*.xls".AsSpan(), file.Name.AsSpan(), true))
      {
        // Legacy workbooks must start with this eight byte header and also name the application
        // within the first 64 KiB.
        ReadOnlySpan<byte> signature = new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        using var fs = file.OpenRead();
        return 
          fs.MatchesPattern(signature) &&
          fs.ContainsPattern("Microsoft Excel"u8, (0L, 65536L));
      }

      // CSV files are accepted on their extension alone, without reading any content.
      if (FileSystemName.MatchesSimpleExpression("*.csv".AsSpan(), file.Name.AsSpan(), true))
      {
        return true;
      }

      return false;
    }
  }
}

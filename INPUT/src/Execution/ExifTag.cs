/*
 * Record of one EXIF tag: directory, numeric type, name, description.
 */
namespace INPUT.Execution;

public record ExifTag(string DirectoryName, int Type, string Name, string Description);

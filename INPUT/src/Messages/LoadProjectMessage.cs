/*
 * Message record carrying one FileInfo, the project file to load.
 */
using System.IO;

namespace INPUT.Messages;

public record LoadProjectMessage(FileInfo ProjectFile);

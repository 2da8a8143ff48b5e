/*
 * Holds a nullable, settable auto-detected ForceInputCodec, so having no detected codec can be
 * represented.
 */
using INPUT.Lib.FileList;

namespace INPUT.Lib.NodeData;

public interface IHaveAutoDetectedCodec
{
    ForceInputCodec? AutoDetectedCodec { get; set; }
}

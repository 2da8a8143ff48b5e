/*
 * Immutable record pairing an input node with a codec name and its warning text.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.Utilities
{
    internal record CodecWarningMessage(BaseInputNode Node, string Codec, string Message);
}

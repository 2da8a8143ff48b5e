/*
 * A bare -vn value, which drops video from the output.
 */
namespace INPUT.Lib.Arguments
{
    internal class RemoveVideoArgument : ValueOnlyArgument
    {
        public RemoveVideoArgument() : base("-vn") { }
    }
}

/*
 * A bare -an value, which drops audio from the output.
 */
namespace INPUT.Lib.Arguments
{
    internal class RemoveAudioArgument : ValueOnlyArgument
    {
        public RemoveAudioArgument() : base("-an") { }
    }
}

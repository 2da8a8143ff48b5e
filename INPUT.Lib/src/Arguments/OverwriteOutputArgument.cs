/*
 * A bare -y value with no separate switch, tagged UniqueOption.
 */
namespace INPUT.Lib.Arguments
{
    [UniqueOption]
    public class OverwriteOutputArgument : ValueOnlyArgument
    {
        public OverwriteOutputArgument() : base("-y") { }
    }
}

/*
 * Base for bare options: uses BaseArgument's parameterless constructor and sets only Value.
 */
namespace INPUT.Lib.Arguments
{
    public class ValueOnlyArgument : BaseArgument
    {
        public ValueOnlyArgument(string value)
        {
            Value = value;
        }
    }
}

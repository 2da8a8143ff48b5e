/*
 * Base for switch-plus-value options: hands the switch to BaseArgument, then sets Value.
 */
namespace INPUT.Lib.Arguments
{
    public class SimpleSwitchArgument : BaseArgument
    {
        public SimpleSwitchArgument(string @switch, string value) : base(@switch)
        {
            Value = value;
        }
    }
}

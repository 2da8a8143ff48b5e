/*
 * Reports, through a method call, whether output should be redirected.
 */
namespace INPUT.Lib.NodeData;

public interface ICanRedirectOutput
{
    bool RedirectOutput();
}

/*
 * A disposable deferral that can be marked failed with an exception.
 */
namespace INPUT.Lib.Messages;

public interface IDeferral : IDisposable
{
    void Fail (Exception exception);
}

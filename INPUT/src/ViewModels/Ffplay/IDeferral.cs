/*
 * A disposable deferral handle that also has an explicit Complete method.
 */
namespace INPUT.ViewModels.Ffplay;

internal interface IDeferral : IDisposable
{
    public void Complete();
}

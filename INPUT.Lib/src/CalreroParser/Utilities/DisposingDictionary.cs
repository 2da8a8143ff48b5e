using System.Collections.Concurrent;

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>
///     A thread-safe <see cref="IDictionary{TKey, TValue}" /> that disposes of itself and all elements on <see cref="Dispose()" />.
/// </summary>
public class DisposingDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>, IDisposable
    where TValue : IDisposable{

    private bool _Disposed;

    /// <summary>
    ///     Disposes all elements in dictionary and then the dictionary itself.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing){
        // A second Dispose call does nothing once the flag is set.
        if (_Disposed)
            return;

        if (disposing){
            // Every element gets a Dispose call even if earlier ones throw; all failures are then
            // raised together as one AggregateException.
            var exceptions = new List<Exception>();

            foreach (var (_, value) in this)
                try{
                    value.Dispose();
                } catch (Exception e){
                    exceptions.Add(e);
                }

            if (exceptions.Count > 0)
                throw new AggregateException(exceptions);
        }

        // Reached only when no element threw, so a failed pass leaves the flag clear and a later
        // call retries every element.
        _Disposed = true;
    }

    /// <summary>
    ///     Disposes and this and all elements in this
    /// </summary>
    public void Dispose(){
        Dispose(true);
        GC.SuppressFinalize(this);
    }

}

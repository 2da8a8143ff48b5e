/*
 * Dispatcher abstraction with an access check, a synchronous Invoke and task-returning InvokeAsync
 * overloads, each for plain or async delegates, with or without a result.
 */
using System;
using System.Threading.Tasks;

namespace INPUT.Interfaces;

public interface IDispatcher
{
    bool CheckAccess();
    void Invoke(Action action);
    T Invoke<T>(Func<T> func);
    Task InvokeAsync(Action action);
    Task InvokeAsync(Func<Task> func);
    Task<T> InvokeAsync<T>(Func<T> func);
    Task<T> InvokeAsync<T>(Func<Task<T>> func);
}

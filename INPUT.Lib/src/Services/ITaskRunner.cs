/*
 * Contract for scheduling work: Run overloads return void, while RunAsync overloads return
 * awaitable tasks, some with results.
 */
namespace INPUT.Lib.Services;

public interface ITaskRunner
{
    void Run(Func<Task> function, CancellationToken token);

    void Run(Action function);

    void Run(Action function, CancellationToken token);

    Task RunAsync(Action function);

    Task<T> RunAsync<T>(Func<T> function);

    Task<T> RunAsync<T>(Func<T> function, CancellationToken token);
}

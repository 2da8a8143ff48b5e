namespace INPUT.Lib.Services;

/// <summary>
/// Runs work on the thread pool.
/// </summary>
public class TaskRunner : ITaskRunner
{
    public void Run(Func<Task> function, CancellationToken token) => _ = Task.Run(function, token);

    public void Run(Action function) => _ = Task.Run(function);

    public void Run(Action function, CancellationToken token) => _ = Task.Run(function, token);

    public Task RunAsync(Action function) => Task.Run(function);

    public Task<T> RunAsync<T>(Func<T> function) => Task.Run(function);

    public Task<T> RunAsync<T>(Func<T> function, CancellationToken token) => Task.Run(function, token);
}

using System.Diagnostics;

namespace INPUT.Utilities;

/// <summary>
/// Provides a method for waiting for an action to succeed.
/// </summary>
public static class Wait
{
    /// <summary>
    /// Waits for the specified action to succeed.
    /// </summary>
    /// <param name="action">Delegate that returns true if the action was successful, false otherwise.</param>
    /// <param name="retry">Optional retry data</param>
    /// <param name="message">Error message</param>
    /// <exception cref="TimeoutException">Thrown if the action does not succeed within the specified time frame</exception>
    public static async Task For(Func<Task<bool>> action, RetryData? retry = null, string? message = null)
    {
        ArgumentNullException.ThrowIfNull(action);

        if (retry == null)
        {
            retry = RetryData.Default;
        }

        // Delay between attempts is a tenth of the timeout; e.g. a 2000 ms timeout gives 200 ms
        // pauses, so roughly ten attempts fit the window.
        var ms = retry.Timeout.TotalMilliseconds;
        var delay = (int)(ms / 10);
        // Pauses under 15 ms are dropped and attempts run back to back.
        if (delay < 15) delay = 0;

        int numAttempts = 0;
        var sw = Stopwatch.StartNew();

        Exception? lastException = null;

        // The action always runs at least once, even with a zero timeout.
        do
        {
            numAttempts++;

            try
            {
                bool result = await action();
                if (result == true)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only the most recent failure is kept; it becomes the inner exception of the
                // timeout, and stays null if every attempt simply returned false.
                lastException = ex;
            }

            if (delay > 0)
            {
                await Task.Delay(delay);
            }
        } while (ShouldContinue(retry, sw, numAttempts));

        // A trailing space separates a caller message from the fixed timeout text.
        message = message == null ? string.Empty : message + " ";

        throw new TimeoutException($"{message}Timeout waiting for action to succeed. Retry: {retry}", lastException);
    }

    /// <summary>
    /// Waits for the specified action to succeed.
    /// </summary>
    /// <param name="action">Delegate that returns nothing if the action was successful</param>
    /// <param name="retry">Optional retry data</param>
    /// <param name="message">Error message</param>
    /// <exception cref="TimeoutException">Thrown if the action does not succeed within the specified time frame</exception>
    public static async Task For(Func<Task> action, RetryData? retry = null, string? message = null)
    {
        await Wait.For(async () =>
        {
            await action();
            // Completing without throwing counts as success; any exception causes a retry.
            return true;
        }, retry, message);
    }

    /// <summary>
    /// Waits for the specified action to fetch a non-null result.
    /// </summary>
    /// <typeparam name="T">Type of class being awaited</typeparam>
    /// <param name="action">Delegate that returns the fetched value when it has arrived.</param>
    /// <param name="retry">Optional retry data</param>
    /// <param name="message">Error message</param>
    /// <exception cref="TimeoutException">Thrown if the action does not succeed within the specified time frame</exception>
    public static async Task<T> For<T>(Func<Task<T?>> action, RetryData? retry = null, string? message = null) where T: class
    {
        T? rv = default;

        await Wait.For(async () =>
        {
            rv = await action();
            return rv != null;
        }, retry, message);

        // The inner wait returns only after seeing a non-null value, so this guards the compiler's
        // nullability rather than an expected path.
        if (rv == null)
        {
            throw new InvalidOperationException("Wait failed unexpectedly");
        }

        return rv;
    }

    private static bool ShouldContinue(RetryData retry, Stopwatch sw, int numAttempts)
    {
        // MinAttempts can extend retrying past the timeout until that many attempts have run.
        return sw.Elapsed <= retry.Timeout || (retry.MinAttempts.HasValue && numAttempts < retry.MinAttempts);
    }
}

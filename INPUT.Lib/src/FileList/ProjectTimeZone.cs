namespace INPUT.Lib.FileList;

/// <summary>
/// Ensures each individual thread has the correct Time Zone assigned to it.
/// </summary>
public static class ProjectTimeZone {
    /// <summary>
    /// AsyncLocal lets each async flow carry its own zone without affecting concurrent flows.
    /// </summary>
    private static readonly AsyncLocal<TimeZoneInfo?> _Current = new();

    public static TimeZoneInfo Current => _Current.Value ?? TimeZoneInfo.Local;

    /// <summary>
    /// Dispose restores the previous zone, so nested uses unwind in reverse order.
    /// </summary>
    public static IDisposable Use(TimeZoneInfo timeZone) {
        var previous = _Current.Value;
        _Current.Value = timeZone;
        return new DisposeAction(() => _Current.Value = previous);
    }

    private sealed class DisposeAction(Action action) : IDisposable {
        public void Dispose() => action();
    }
}

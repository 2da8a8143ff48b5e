using Norderio.Ffmpeg.Format;
using Microsoft.Extensions.Logging;

namespace Norderio.Ffmpeg.Tests;

public class LoggingTests
{
    [Fact]
    public void NativeLogMessagesReachTheFactorysLogger()
    {
        var factory = new CapturingLoggerFactory();
        var junk = new FileInfo(Path.Combine(Clip.File.DirectoryName!, "junk.mp4"));
        // These 1024 bytes are no mp4, so the native demuxer logs an error and the open throws.
        File.WriteAllBytes(junk.FullName, new byte[1024]);

        // Set before the open so that the native log messages it causes go to this factory.
        Logging.Factory = factory;
        Assert.Throws<InvalidDataException>(() => new FormatContext(InputFormat.Mp4, junk));

        // EndsWith, since the logged text may carry a prefix before the demuxer's own message.
        Assert.Contains(factory.Messages, m => m.Item1 == LogLevel.Error && m.Item2.EndsWith("moov atom not found"));
    }

    private sealed class CapturingLoggerFactory : ILoggerFactory, ILogger
    {
        public List<(LogLevel, string)> Messages { get; } = [];

        public ILogger CreateLogger(string categoryName) => this;

        public void AddProvider(ILoggerProvider provider) { }

        public void Dispose() { }

        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            // Log may be called from other threads than the test's, so the list is guarded by its
            // own lock.
            lock (Messages)
                Messages.Add((logLevel, formatter(state, exception)));
        }
    }
}

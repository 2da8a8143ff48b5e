/*
 * Collects the messages raised while loading, plus the loaded entries and metadata once they are
 * set. Entries and Metadata stay null until SetResult is called. HasErrors is true once any
 * message has Error severity.
 */
using INPUT.Projects;

namespace INPUT.Services;

public class LoadResult
{
    private readonly List<Message> _Messages = new();
    
    public IDictionary<string, string> Metadata { get; private set; }

    public IDictionary<string, object> Entries { get; private set; }

    public IReadOnlyList<Message> Messages => _Messages;

    public bool HasErrors => Messages.Any(message => message.Severity == MessageSeverity.Error);

    public void AddMessage(Message message)
    {
        _Messages.Add(message);
    }

    public void SetResult(IDictionary<string, object> entries, IDictionary<string, string> metadata)
    {
        // If metadata is null, Entries has already been replaced by the time the exception is
        // thrown.
        Entries = entries ?? throw new ArgumentNullException(nameof(entries));
        Metadata = metadata ?? throw new ArgumentNullException(nameof(metadata));
    }
}

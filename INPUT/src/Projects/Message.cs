namespace INPUT.Projects;

/// <summary>
/// Represents a message to the user.
/// </summary>
public class Message
{
    /// <summary>
    /// The text of the <see cref="FileNotFound"/> message.
    /// </summary>
    private const string FileNotFoundMessageText = "Some files in this project are missing or have been moved. Ensure all source files are present in the same directory as the project file (*.invproj), then try again.\r\nMissing files will be highlighted in red in the project file list.";

    /// <summary>
    /// Gets the message for when a file is not found.
    /// </summary>
    public static Message FileNotFound => new(FileNotFoundMessageText, MessageSeverity.Error);

    /// <summary>
    /// Constructs a new <see cref="Message"/> object.
    /// </summary>
    /// <param name="text">The message text.</param>
    /// <param name="severity">The severity of the message.</param>
    public Message(string text, MessageSeverity severity)
    {
        // Text must be non-null because it is used as the key when duplicate messages are removed;
        // an empty string is still accepted.
        if (text is null)
        {
            throw new ArgumentNullException(nameof(text));
        }

        Text = text;
        Severity = severity;
    }

    /// <summary>
    /// Gets the text of the message.
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// Gets the severity of the message.
    /// </summary>
    public MessageSeverity Severity { get; }
}

namespace INPUT.Messages
{
    /// <summary>
    /// Message to notify that a project item (folder/file) has been added or changed.
    /// </summary>
    public record ProjectItemChangedMessage;
}

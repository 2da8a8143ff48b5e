namespace INPUT.Messages
{
    /// <summary>
    /// Message indicating that project settings have changed
    /// </summary>
    public record ProjectSettingsChangedMessage;
}

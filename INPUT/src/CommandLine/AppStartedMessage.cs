/*
 * An empty record that carries no data, so its type alone is the message.
 */
namespace INPUT.CommandLine;

public record AppStartedMessage;

/*
 * An empty record used as a message: it carries no data, so its type alone is the signal.
 */
namespace INPUT.Views.Interrogate;

public record DockUndockPlayerMessage;
